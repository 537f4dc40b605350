namespace Assets.Scripts.Service.Tracking.Imp
{
    /// <summary>
    /// Firebase Analytics. Each call is written to the log as the report sent to Firebase.
    /// </summary>
    public class FirebaseTrackingService : UnityTrackingService
    {
        protected override string Tag
        {
            get { return "[Firebase Analytics] "; }
        }
    }
}
