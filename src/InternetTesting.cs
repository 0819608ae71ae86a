/*
 * Reports true when Unity's reachability flag shows either a carrier data route or a local network
 * route, and false when it reports neither.
 */
using UnityEngine;

public class InternetTesting {

    public static bool CheckNetwork(){
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork){
            return true;
        }
        return false;
    }
}
