/// <summary>
/// Plain singleton: Instance is made on first use.
/// </summary>
public class SingletonClass<T> where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
