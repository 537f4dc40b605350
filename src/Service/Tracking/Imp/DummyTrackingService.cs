/*
 * Implements ITrackingService with empty methods, so code that depends on tracking can run while
 * every call does nothing.
 */
namespace Assets.Scripts.Service.Tracking.Imp
{
    public class DummyTrackingService: ITrackingService {
        
        public DummyTrackingService() { }

        public void Earn(string source, string currency, float price) { }

        public void Purchase(string item, string currency, float price) { }

        /// <summary>
        /// Accepts purchase transaction details and discards them; nothing here records, sends or
        /// throws.
        /// </summary>
        public void Transaction(string product, string currency, float price, string receipt, string signature) { }

        public void Screen(string name) { }

        public void Event(string category, string action, string label, int value) { }

        public void Event(string category, string action, string label) { }

        public void Event(string category, string action) { }

        public void Error(string name) { }

        public void Event(string category, string action, string label, string value) { }
    }
}
