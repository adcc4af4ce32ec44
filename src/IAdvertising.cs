namespace Plugin
{
    /// <summary>
    /// One ad network. Initializate receives the listener that load results are reported to.
    /// </summary>
    public interface IAdvertising
    {
        int Id { get; }
        bool Actived { get; set; }
        void Initializate(AdvertisingEvent e);
        bool isInitializer();
    }
}
