/*
 * Declares the analytics reports the game sends and leaves where they go to each implementation;
 * Event has four overloads that add a label and then a value.
 */
namespace Assets.Scripts.Service.Tracking
{
    /// <summary>
    /// Analytics: earnings, purchases, store transactions, screens, events and errors.
    /// </summary>
    public interface ITrackingService
    {
        void Earn(string source, string currency, float price);

        void Purchase(string item, string currency, float price);

        void Transaction(string product, string currency, float price, string receipt, string signature);

        void Screen(string name);

        void Event(string category, string action, string label, int value);

        void Event(string category, string action, string label);

        void Event(string category, string action);

        void Error(string name);

        /// <summary>
        /// This has the same shape as the int overload, but the value is given as text.
        /// </summary>
        void Event(string category, string action, string label, string value);
    }
}
