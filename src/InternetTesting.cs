/*
 * Reports whether the device can reach the internet over carrier data or a local area network;
 * every other reachability state returns false.
 */
using UnityEngine;

using Soomla;
using Soomla.Store;
using Soomla.StoreAssets;

public class InternetTesting 
{
    public static bool CheckNetwork()
    {
        if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork
          || iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
