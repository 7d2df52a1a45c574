// Stand-in for thelab.mvc: the application root holding model, view and controller.
namespace thelab.mvc
{
    public class BaseApplication : Element
    {
    }

    public class BaseApplication<M, V, C> : BaseApplication where M : Element where V : Element where C : Element
    {
        private M _model;
        private V _view;
        private C _controller;

        public M model
        {
            get
            {
                if (_model == null) _model = GetComponentInChildren<M>();
                return _model;
            }
        }

        public V view
        {
            get
            {
                if (_view == null) _view = GetComponentInChildren<V>();
                return _view;
            }
        }

        public C controller
        {
            get
            {
                if (_controller == null) _controller = GetComponentInChildren<C>();
                return _controller;
            }
        }
    }
}
