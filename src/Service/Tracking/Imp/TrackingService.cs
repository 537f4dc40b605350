/*
 * Fans each tracking call out to two backends, a Unity one and a Firebase one, which
 * OnPostConstruct creates. Every method forwards its arguments unchanged to each backend in array
 * order, so the interface matches the backends one for one.
 */
namespace Assets.Scripts.Service.Tracking.Imp
{
    public class TrackingService : ITrackingService
    {
        private ITrackingService[] _services;

        [PostConstruct]
        public void OnPostConstruct()
        {
            // Until this runs, _services is null and any forwarding method throws
            // NullReferenceException; the array order sets the call order, Unity before Firebase.
            _services = new ITrackingService[2];
            _services[0] = new UnityTrackingService();
            _services[1] = new FirebaseTrackingService();
        }

        public void Earn(string source, string currency, float price)
        {
            // An exception from the first backend propagates, and the second backend is then not
            // called.
            foreach (var serv in _services)
            {
                serv.Earn(source, currency, price);
            }
        }

        public void Purchase(string item, string currency, float price)
        {
            foreach (var serv in _services)
            {
                serv.Purchase(item, currency, price);
            }
        }

        public void Transaction(string product, string currency, float price, string receipt, string signature)
        {
            // The receipt and signature strings pass through untouched to both backends.
            foreach (var serv in _services)
            {
                serv.Transaction(product, currency, price, receipt, signature);
            }
        }

        public void Screen(string name)
        {
            foreach (var serv in _services)
            {
                serv.Screen(name);
            }
        }

        /// <summary>
        /// The four Event overloads differ only in how many label and value arguments they forward.
        /// </summary>
        public void Event(string category, string action, string label, int value)
        {
            foreach (var serv in _services)
            {
                serv.Event(category, action, label, value);
            }
        }

        public void Event(string category, string action, string label)
        {
            foreach (var serv in _services)
            {
                serv.Event(category, action, label);
            }
        }

        public void Event(string category, string action)
        {
            foreach (var serv in _services)
            {
                serv.Event(category, action);
            }
        }

        public void Error(string name)
        {
            foreach (var serv in _services)
            {
                serv.Error(name);
            }
        }

        public void Event(string category, string action, string label, string value)
        {
            foreach (var serv in _services)
            {
                serv.Event(category, action, label, value);
            }
        }
    }
}
