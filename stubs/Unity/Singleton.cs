// Stand-in for the plug-ins' common singleton pattern: one instance per type, made on first use.
namespace SA.Common.Pattern
{
    public class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
