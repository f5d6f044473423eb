// Stands in for the CAD host's theme reactor (AcMapThemeUtilMgd.AcMapThemeReactor, reached through
// AcMapThemeSingleton<T>.Instance): keeps the subscribers and tells them when the theme changes.
// Without the host no theme change comes, so the reactor is not active.
using System.Collections.Generic;

namespace AcMapThemeUtilMgd
{
    public class AcMapThemeReactor
    {
        public static AcMapThemeReactor Instance
        {
            get { return AcMapThemeSingleton<AcMapThemeReactor>.Instance; }
        }

        private readonly List<IThemeChange> mSubscribers = new List<IThemeChange>();

        public bool IsReactorActive()
        {
            return false;
        }

        public void AddSubscriber(IThemeChange subscriber)
        {
            if (subscriber != null && !mSubscribers.Contains(subscriber))
            {
                mSubscribers.Add(subscriber);
            }
        }

        public void RemoveSubscriber(IThemeChange subscriber)
        {
            mSubscribers.Remove(subscriber);
        }
    }

    public static class AcMapThemeSingleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
