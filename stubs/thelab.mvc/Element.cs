// Stand-in for thelab.mvc: the base of every application element.
using UnityEngine;

namespace thelab.mvc
{
    public class Element : MonoBehaviour
    {
        public virtual void Awake()
        {
        }
    }

    public class Element<T> : Element where T : BaseApplication
    {
        private T _app;

        public T app
        {
            get
            {
                if (_app == null) _app = FindObjectOfType<T>();
                return _app;
            }
        }
    }
}
