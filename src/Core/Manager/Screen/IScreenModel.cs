/*
 * Screen state contract holding Current and Previous names, the RateUsAdviced flag and a settable
 * IgnoreHistory string list.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Core.Manager.Screen
{
    public interface IScreenModel
    {
        string Current { get; set; }
        string Previous { get; set; }
        bool RateUsAdviced { get; set; }
        List<string> IgnoreHistory { get; set; }
    }
}
