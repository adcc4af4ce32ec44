// Stand-ins for the AdColony and Offerwall SDK types that the disabled adapters still name.
public class AdColonyAd { }

public class Offerwall { }
