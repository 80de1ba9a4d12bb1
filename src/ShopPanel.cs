using UnityEngine;

/// <summary>
/// 상점 : 인앱 결제 연결
/// </summary>
public class ShopPanel : MonoBehaviour
{
    public static void init()
    {
        AndroidInAppPurchaseManager.Client.Connect();
    }
}
