/*
 * Declares a settings view with no members; its behavior comes only from the inherited View base.
 */
using UnityEngine;
using thelab.mvc;

public class SettingsView : View<App> {

}
