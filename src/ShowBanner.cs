/*
 * Configures the ADMOBILE banner when the network connects, then keeps its visibility in step with
 * the static isGamePlay flag. A successful fetch shows the banner and sets config. From then on,
 * Update hides the banner while isGamePlay is true and shows it otherwise, recording the state in
 * bannerScale.show.
 */
using UnityEngine;
using System;
using Plugin;

public class ShowBanner : MonoBehaviour
{
    public static bool config;

    public static bool isGamePlay = false;

   
    /// <summary>
    /// Only FetchSuccess is handled. isGamePlay is reset to false so that Update keeps the banner
    /// shown.
    /// </summary>
    private AdvertisingEvent EventBanners = new AdvertisingEvent()
    {
        CallbackResult = (EventResult e) =>
        {
            switch (e.EventType)
            {
                case EventTypes.FetchSuccess:
                    {
                        if (!SingletonDontDestroy<Advertising>.Instance.isShowBanner(Advertising.ADMOBILE))
                        {
                            SingletonDontDestroy<Advertising>.Instance.ShowBanner(Advertising.ADMOBILE);
                            bannerScale.show = true;
                            isGamePlay = false;
                            config = true;
                        }

                        break;
                    }
            }
        }
    };

    private Action m_onNetworkConnected;
  
    void Awake()
    {


        // The delegate is kept in a field so that OnDestroy can remove the same instance.
        Advertising.OnNetworkConnected += m_onNetworkConnected = new Action(() => {

            // A repeated connect event does nothing once the banner is configured. config becomes
            // true on successful configuration, before any fetch succeeds.
            if (!SingletonDontDestroy<Advertising>.Instance.isConfigurateBanner(Advertising.ADMOBILE))
            {
                if (!SingletonDontDestroy<Advertising>.Instance.ConfigurateBanner(Advertising.ADMOBILE, EventBanners))
                {
                    Debug.Log("Error Configurate Banner " + Advertising.ADMOBILE);
                }
                else
                {
                    config = true;
                }
            }
        });
    }

    void OnDestroy()
    {
        // The event is static: its handler would outlive this component.
        Advertising.OnNetworkConnected -= m_onNetworkConnected;
    }

    void Start()
    {

        SingletonDontDestroy<Advertising>.Instance.ShowInterstitialIn(null);
    }


    void Update()
    {
    
        // Until config is set, Update does nothing.
        if (!config) { return; }

    
        if(isGamePlay)
        {
            if (bannerScale.show || SingletonDontDestroy<Advertising>.Instance.isShowBanner(Advertising.ADMOBILE))
            {
                SingletonDontDestroy<Advertising>.Instance.HideBanner(Advertising.ADMOBILE);
                bannerScale.show = false;
            }
        }

        if(!isGamePlay)
        {

            // If bannerScale.show is true but isShowBanner reports false, the banner is shown
            // again.
            if (!bannerScale.show || !SingletonDontDestroy<Advertising>.Instance.isShowBanner(Advertising.ADMOBILE))
            {
                SingletonDontDestroy<Advertising>.Instance.ShowBanner(Advertising.ADMOBILE);
                bannerScale.show = true;
            }
        }

    }

}
