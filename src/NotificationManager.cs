using System;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    const string NotificationTitleStringID = "NOTIFY_TITLE";
    const string NotificationBody1StringID = "NOTIFY_BODY1";
    const string NotificationBody2StringID = "NOTIFY_BODY2";
    const string NotificationBody3StringID = "NOTIFY_BODY3";
    private const string NotificationId1 = "1";
    private const string NotificationId2 = "2";
    private const string NotificationId3 = "3";

    private INotificationService notificationService;
    private string title;
    private string body1;
    private string body2;
    private string body3;



    public static bool isDebug = true;
    public static Action<ShowResult> adResultAction;
    public static bool hasGetSucPayIds;
    public static bool isFree;
    public static bool isPayAvail;
    public static bool isXiuXian = true;
    public static NotificationManager instance;
    public static Action unlockAdReward;

    void Start()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        notificationService = new NotificationServiceAndroid();
#else
        notificationService = new NotificationServiceEditor();
#endif
        LocalizationManager localization = Zenrovan.Singleton<LocalizationManager>.Instance;
        title = localization.GetLocalizedString(NotificationTitleStringID);
        body1 = localization.GetLocalizedString(NotificationBody1StringID);
        body2 = localization.GetLocalizedString(NotificationBody2StringID);
        body3 = localization.GetLocalizedString(NotificationBody3StringID);
        ClearNotifications();
    }

    #region notification

    private void ClearNotifications()
    {
        notificationService.ClearLocalNotifications();
        notificationService.RemoveLocalNotification(NotificationId1);
        notificationService.RemoveLocalNotification(NotificationId2);
        notificationService.RemoveLocalNotification(NotificationId3);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            notificationService.ScheduleLocalNotification(NotificationId1, DateTime.Now.AddDays(1), title, body1);
            notificationService.ScheduleLocalNotification(NotificationId2, DateTime.Now.AddDays(3), title, body2);
            notificationService.ScheduleLocalNotification(NotificationId3, DateTime.Now.AddDays(7), title, body3);
        }
        else
        {
            ClearNotifications();
        }
    }


    #endregion

    #region C

    //获取所有子物体的名称及路径
    public static void GetTransform(GameObject gameObject)
    {
        string name = gameObject.name;
        mLog(name + " GetTransform begin -----------------------------------");
        int length = gameObject.GetComponentsInChildren<Transform>(true).Length;
        for (int j = 0; j < length; j++)
        {
            Transform tParent = gameObject.GetComponentsInChildren<Transform>(true)[j].transform;
            String p = tParent.name;
            while (tParent.parent != null)
            {
                tParent = tParent.parent;
                p = tParent.name + "/" + p;
                //获取父物体的名称
            }
            mLog(p);
        }
        mLog(name + " GetTransform end -----------------------------------");
    }
    //获取所有有Text组件的物体名称和路径
    public static void GetUITextHave(GameObject gameObject)
    {
        String name = gameObject.name;
        mLog(name + " GetUITextHave----------------------- begin");
        int length = gameObject.GetComponentsInChildren<TextMeshProUGUI>(true).Length;
        for (int j = 0; j < length; j++)
        {
            Transform tParent = gameObject.GetComponentsInChildren<TextMeshProUGUI>(true)[j].transform;
            String p = tParent.name;
            while (tParent.parent != null)
            {
                tParent = tParent.parent;
                p = tParent.name + "/" + p;
                //获取父物体的名称
            }
            mLog(gameObject.GetComponentsInChildren<TextMeshProUGUI>(true)[j].text + "--" + p);
        }

        mLog(name + " GetUITextHave--------------------- end");
    }


    public static GameObject FindGameObject(GameObject parent, string name, int index)
    {
        if (parent.name == name)
            return parent;
        int i = 0;

        int length = parent.GetComponentsInChildren<Transform>(true).Length;

        for (int j = 0; j < length; j++)
        {
            Transform item = parent.GetComponentsInChildren<Transform>(true)[j].transform;
            if (item.name.Equals(name))
            {
                if (i == index)
                    return item.gameObject;
                else
                    ++i;
            }
        }
        return null;
    }

    public static void SetGameObjectActive(GameObject parent, string name, int index, bool active)
    {

        GameObject obj = FindGameObject(parent, name, index);
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }

    public static void SetGameObjectActiveCircle(GameObject parent, string name, bool active)
    {
        int length = parent.GetComponentsInChildren<Transform>(true).Length;

        for (int j = 0; j < length; j++)
        {
            Transform item = parent.GetComponentsInChildren<Transform>(true)[j].transform;
            if (item.name.Equals(name))
            {
                item.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// 隐藏物体
    /// </summary>
    /// <param name="gameObject"></param>
    public static void HideGameObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }
    #endregion

    public void OnShowAdSuccess(String adId)
    {
        mLog("OnShowAdSuccess------------" + adId);
        if (adResultAction != null && adId == "1")
        {
            adResultAction(ShowResult.Finished);
            adResultAction = null;
        }
        if (unlockAdReward != null && adId == "100")
        {
            unlockAdReward();
            unlockAdReward = null;
        }
    }

    public void OnShowAdFail(string adId)
    {
        mLog("OnShowAdFail------------" + adId);
        if (adResultAction != null && adId == "1")
        {
            adResultAction(ShowResult.Failed);
            adResultAction = null;
        }
    }

    public void OnBannerClosed(string adId)
    {
    }

    public static void loadAd(AD_TYPE adType)
    {
        loadAd((int)adType);
    }

    public static void loadAd(int adId)
    {
        mLog("ggad:loadAd-" + adId + isAdAvai());
        if (!isAdAvai())
        {
            if (adId > 0)
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    jc.GetStatic<AndroidJavaObject>("currentActivity").Call("toast", "暂无广告");
                }
                catch (Exception e)
                {
                    mLog("toast ERROR");
                }
            }

            return;
        }
        try
        {
            if (adId == -1)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("loadBannerAd", adId);
            }
            else if (adId == 0)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("loadInterstitialAd", adId);
            }
            else
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("loadRewardVideoAd", adId);
            }
        }
        catch (Exception e)
        {
            mLog("loadad ERROR");
        }
    }

    #region pay

    public void OnPaySuccess(string payId)
    {
        mLog("OnPaySuccess=" + payId);
        IAPManager.Instance.PurchaseResult(IAPManager.GetProductId(int.Parse(payId)), true);
    }

    public void OnPayFail(string payId)
    {
        mLog("OnPayFail=" + payId);
        IAPManager.Instance.PurchaseResult(IAPManager.GetProductId(int.Parse(payId)), false);
    }

    public void OnPayCancel(string payId)
    {
        mLog("OnPayCancel=" + payId);
        IAPManager.Instance.PurchaseResult(IAPManager.GetProductId(int.Parse(payId)), false);
    }

    public static void pay(int payId)
    {
        if (!isPayAvail) { return; }
        if (isFree)
        {
            instance.OnPaySuccess(payId + "");
            return;
        }
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("pay", payId);
        }
        catch (Exception e)
        {
            mLog("pay ERROR");
        }
    }

    #endregion

    #region ad
    public static bool isAdAvai()
    {
        return false;
    }

    public static bool needGameExitPopup()
    {
        return false;
    }

    public static bool isShowSupport()
    {
        return false;
    }

    public static string GetSupport()
    {
        return "客服邮箱：support@mail.example";
    }

    public static void QuitGame()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("exitGame");
        }
        catch (Exception e)
        {
            mLog("exitGame error");
            Application.Quit();
        }
    }

    public static void mLog(String s)
    {
        Debug.Log("ggad:" + s);
    }


    public static void GetSucPayIds()
    {
        if (hasGetSucPayIds) return;
        hasGetSucPayIds = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            string result = jc.GetStatic<AndroidJavaObject>("currentActivity").Call<String>("getSucPayIds");
            AddExMoney(result);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void AddExMoney(string payIds)
    {
        if (string.IsNullOrEmpty(payIds))
            return;
        mLog("AddExMoney payIds:" + payIds);
        string[] ids = payIds.Split(',');
        foreach (string item in ids)
        {
            mLog("AddExMoney:" + item);
            if (!string.IsNullOrEmpty(item))
            {
                IAPManager.Instance.PurchaseResult(IAPManager.GetProductId(int.Parse(item)), true);
            }
        }
    }


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }
    #endregion
    public static void JumpLeisureSubject()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("jumpLeisureSubject");
        }
        catch (Exception e)
        {
            mLog("jumpLeisureSubject error");
        }
    }


}
