namespace Plugin {

    /// <summary>
    /// Supersonic's half of install tracking: starts the interstitial with AdvertisingSupersonic's
    /// app key and user id, loads it and shows it, as Chartboost caches and shows.
    /// </summary>
    public class SupersonicWrapper {
        public static void Traking() {
            Supersonic.Agent.initInterstitial(AdvertisingSupersonic.Instance.SupersonicAppKey, AdvertisingSupersonic.Instance.SupersonicUserId);
            Supersonic.Agent.loadInterstitial();
            Supersonic.Agent.showInterstitial();
        }
    }

}
