// Stand-in for thelab.mvc: the view base of the application.
namespace thelab.mvc
{
    public class View<T> : Element<T> where T : BaseApplication
    {
    }
}
