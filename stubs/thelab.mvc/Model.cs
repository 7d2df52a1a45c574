// Stand-in for thelab.mvc: the model base of the application.
namespace thelab.mvc
{
    public class Model<T> : Element<T> where T : BaseApplication
    {
    }
}
