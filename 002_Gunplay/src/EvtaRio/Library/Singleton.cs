/*
 * Plain (non-MonoBehaviour) singleton: the instance is created with new on first access.
 */
namespace EvtaRio.Library
{
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
