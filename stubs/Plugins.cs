// Stand-ins for the menu's plug-ins: the UniRate rating plug-in and the admob ad plug-in. No store or ad service is
// reached; each call prints what it would ask for.
using UnityEngine;

public class UniRate
{
    public static readonly UniRate Instance = new UniRate();

    public void RateIfNetworkAvailable() => Debug.Log("UniRate: the rating page is asked for");
}

namespace admob
{
    public enum AdSize { SmartBanner }

    public enum AdPosition { BOTTOM_LEFT }

    public class Admob
    {
        static readonly Admob instance = new Admob();
        string bannerId, fullId;

        public static Admob Instance() => instance;

        public void initAdmob(string bannerId, string fullId)
        {
            this.bannerId = bannerId;
            this.fullId = fullId;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName) =>
            Debug.Log("Admob: banner " + instanceName + " (" + bannerId + "), " + size + " at " + position + " " + marginY);
    }
}
