/*
 * Controller bound to App, with an empty Game API region.
 */
using UnityEngine;

public class UserController : thelab.mvc.Controller<App>
{
    #region Game API

    #endregion
}
