// Stand-in for thelab.mvc: the controller base of the application.
namespace thelab.mvc
{
    public class Controller<T> : Element<T> where T : BaseApplication
    {
    }
}
