/*
 * Exposes the Configuration asset assigned in the inspector.
 */
using UnityEngine;

public class ShellsConfigModel : thelab.mvc.Model<App> {
    [SerializeField]
    private Configuration _configFile;
    public Configuration Config {get{return _configFile;}}
}
