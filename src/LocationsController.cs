/*
 * Empty controller bound to App through the MVC base class.
 */
using UnityEngine;

public class LocationsController : thelab.mvc.Controller<App>
{

}
