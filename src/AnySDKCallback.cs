/*
 * Connects the game to the AnySDK payment SDK and to the TalkingData analytics calls (the TDGA
 * classes). init, run from Start, finds the NetworkManager and UIManager, registers
 * IAPExternalCall as the payment listener, starts the SDK and starts analytics under the channel
 * the SDK reports. Purchase stores the item in the static currentShopItem and sends a pay request.
 * The SDK's answer arrives in IAPExternalCall, which records the order id, logs a charge request,
 * and then either reports success to the UI at once or asks the server to check the order.
 * OnOrderIdChecked turns that server reply into UI success or failure. Every step reads the one
 * static currentShopItem, so a new Purchase replaces the item that the later callbacks report.
 */
using anysdk;
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using LitJson;

public class AnySDKCallBack : UnityEngine.MonoBehaviour
{

    //Debug输出内容
    public static string msg1;
    /// <summary>
    /// IAPExternalCall writes the SDK's raw message to msg1 and a status label to this field for
    /// each result code it recognises.
    /// </summary>
    public static string msg2;
    public static string msg3;
    public static string msg4;
    public static string msg5;
    public static string msg;
    public static string msg00;
    private GUIStyle m_style;

    //当前商品
    static ShopItemProp currentShopItem;
    /// <summary>
    /// Found in init and used to show purchase success or failure, both on a direct SDK success and
    /// after the server check.
    /// </summary>
    private UIManager uiManager;
    private NetworkManager netManager;
    public delegate void eventOnCheckOrderId(string result);
    public eventOnCheckOrderId handleOrderIdCheck;

    #region 填写您的游戏在Anysdk上申请的AppKey，如果没有申请请在http://www.anysdk.com申请自己的密钥
    // AppKey
    private string appKey = "YOUR_ANYSDK_APP_KEY";

    // AppSecret
    private string appSecret = "YOUR_ANYSDK_APP_SECRET";

    // PrivateKey 服务器控制key
    private string privateKey = "YOUR_ANYSDK_PRIVATE_KEY";

    // 登陆服务器Url,如果没有搭建登陆认证服务器
    private string oauthLoginServer = "http://203.0.113.10/game/anysdk/api/user/login";
    #endregion

    /// <summary>
    /// Created in init from the current UserData.UserId, so analytics events are tied to that user.
    /// </summary>
    TDGAAccount account;

    /// <summary>
    /// 渠道，由AnySDK后台取得，不同渠道代码不同
    /// </summary>
    public static string strChannel = "Test";
    /// <summary>
    /// Set from the SDK's order id on every payment callback. OnPurchseSuccess reads it so the
    /// charge success is logged under the same id as the charge request.
    /// </summary>
    public static string strOrderID = string.Empty;

    /// <summary>
    /// Closes the analytics session that init opened.
    /// </summary>
    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    void Start()
    {
        init();
    }

    /// <summary>
    /// 初始化AnySDK相关对象
    /// </summary>
    public void init()
    {
        // If no object named Main or UI Root exists, Find returns null and this line throws, so
        // both objects must be in the scene before Start.
        netManager = GameObject.Find("Main").GetComponent<NetworkManager>();
        uiManager = GameObject.Find("UI Root").GetComponentInChildren<UIManager>();

        // The listener is this component plus a method name, so IAPExternalCall must keep that
        // name and stay on this object for pay results to arrive.
        AnySDKIAP.getInstance().setListener(this, "IAPExternalCall");

        AnySDK.getInstance().init(appKey, appSecret, privateKey, oauthLoginServer);
        // Read after init, and it replaces the default "Test". The value becomes the analytics
        // channel and the payment channel in charge requests.
        strChannel = anysdk.AnySDK.getInstance().getCustomParam();

        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", strChannel);
        // The nickname is set only when it is not empty, so an empty nickname leaves the account
        // with only its id.
        account = TDGAAccount.SetAccount(Singleton<UserData>.Instance.UserId);
        if (Singleton<UserData>.Instance.NickName != string.Empty)
        {
            account.SetAccountName(Singleton<UserData>.Instance.NickName);
        }
    }

    /// <summary>
    /// 水晶消费统计
    /// </summary>
    /// <param name="name">商品名</param>
    /// <param name="count">数量</param>
    public static void OnAnalyticsCrystalConsume(string name, int count)
    {
        // The second argument is always 1, and count is passed through unchanged.
        TDGAItem.OnPurchase(name, 1, count);
    }

    /// <summary>
    /// Returns without logging when Purchase has not yet been called, because only Purchase sets
    /// currentShopItem.
    /// </summary>
    public static void OnAnalyticsChargeRequest(string orderId)
    {
        if (currentShopItem == null)
        {
            return;
        }
        string currencyType;
        // PriceType 1 maps to CNY and any other value maps to USD, so PriceType 0 or 2 gives USD.
        if (currentShopItem.PriceType == 1)
        {
            currencyType = "CNY";
        }
        else
        {
            currencyType = "USD";
        }
        TDGAVirtualCurrency.OnChargeRequest(orderId,//订单号
            currentShopItem.ItemName,//所购买的虚拟币名称，如：xx金币
            currentShopItem.ItemPrice,//用现金购买的虚拟币数量
            currencyType,//币种类型
            currentShopItem.ItemCount,//本次充值得到的虚拟币数量
            strChannel//货币交易渠道,即用何种支付方式，如充值卡、支付宝等
            );
    }

    /// <summary>
    /// Only OnPurchseSuccess calls this, and it passes strOrderID.
    /// </summary>
    void OnAnalyticsChargeSuccess(string strOrderId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(strOrderId);
    }

    /// <summary>
    /// This and the three mission helpers below pass their arguments straight to the analytics
    /// calls with no checks.
    /// </summary>
    public static void OnAnalyticsReward(int count, string Reason)
    {
        TDGAVirtualCurrency.OnReward(count, Reason);
    }

    public static void OnAnalyticsEventStart(string eventId)
    {
        TDGAMission.OnBegin(eventId);
    }
    public static void OnAnalyticsEventFinish(string eventId)
    {
        TDGAMission.OnCompleted(eventId);
    }
    public static void OnAnalyticsEventFail(string eventId, string cause)
    {
        TDGAMission.OnFailed(eventId, cause);
    }

    #region AnySDKIAP的回调
    /// <summary>
    /// 商店初始化完成
    /// </summary>
    /// <param name="message"></param>
    private void OnInitStoreSuccess(string message)
    {
    }

    /// <summary>
    /// 商店初始化失败
    /// </summary>
    /// <param name="message"></param>
    private void OnInitStoreFailed(string message)
    {

    }

    /// <summary>
    /// 加载商品列表完成
    /// </summary>
    /// <param name="message"></param>
    private void OnLoadProductCompleted(string message)
    {

    }

    /// <summary>
    /// 购买商品失败
    /// </summary>
    /// <param name="message"></param>
    private void OnPurchaseItemFailed(string message)
    {
    }

    /// <summary>
    /// 购买商品成功
    /// </summary>
    /// <param name="itemJson"></param>
    private void OnPurchaseItemSuccess(string itemJson)
    {
    }
    #endregion
    /// <summary>
    /// 调用OB平台购买功能
    /// </summary>
    /// <param name="sp">商品</param>
    public static void Purchase(ShopItemProp sp)
    {
        // Kept static so the payment callback, the server check and the analytics can all see
        // which item is being bought.
        currentShopItem = sp;
        Dictionary<string, string> dictInfo = new Dictionary<string, string>();

        // Every request buys exactly one unit, whatever the item's ItemCount.
        dictInfo["Product_Count"] = "1";//购买数量，为整型值
        // The float is formatted with ToString, so 6f becomes "6" and 6.5f becomes "6.5".
        dictInfo["Product_Price"] = sp.ItemPrice.ToString();//购买道具的价格，为浮点型或整型值。应用开发方应根据自己游戏中的实际售价传入此参数。
        dictInfo["Product_Id"] = sp.ItemId;//商品ID，此ID为应用从OneStore后台新建商品时所填写的商品ID.
        dictInfo["Product_Name"] = sp.ItemName;//商品名称
        dictInfo["Server_Id"] = "1";//游戏设置的游戏区服ID；
        // The same user id fills user_id, game_user_id and EXT.
        dictInfo["user_id"] = Singleton<UserData>.Instance.UserId;//游戏用户在本渠道注册的ID；
        dictInfo["game_user_id"] = Singleton<UserData>.Instance.UserId;//游戏用户在游戏中的ID
        // The role fields are fixed constants here and are not read from player data.
        dictInfo["Role_Id"] = "123456";//游戏角色ID
        dictInfo["channel_number"] = AnySDK.getInstance().getChannelId();//alipay直接进入支付宝充值界面,getchargewebpay直接进入支付编号 10000
        dictInfo["EXT"] = Singleton<UserData>.Instance.UserId;//这个参数会在支付完成后直接返回到支付结果中!
        dictInfo["Role_Name"] = "test";//角色名称
        dictInfo["Role_Grade"] = "1";//角色等级
        dictInfo["Role_Balance"] = "12";//角色余额
        // The result does not come back here. It arrives later in IAPExternalCall through the
        // listener set in init.
        AnySDKIAP.getInstance().payForProduct(dictInfo, string.Empty);
    }

    /// <summary>
    /// 调用原生java层的函数，并可以监听回调接收数据！但切记这个外部调用函数必须在监听设置的地方（物体上）
    /// </summary>
    /// <param name="msg"></param>
    void IAPExternalCall(string msg)
    {

        // The parsed dictionary must contain "code" and "msg". A missing key throws
        // KeyNotFoundException, and a non-numeric code makes Convert.ToInt32 throw
        // FormatException.
        Dictionary<string, string> dictInfo = AnySDKUtil.stringToDictionary(msg);
        // code 返回参数类型
        // msg 返回参数信息
        int code = Convert.ToInt32(dictInfo["code"]);
        string msg_ = dictInfo["msg"];
        // The order id is fetched, stored and logged as a charge request before the code is
        // checked, so this also happens for failures and cancels.
        string orderId = AnySDKIAP.getInstance().getOrderId(string.Empty);
        strOrderID = orderId;
        OnAnalyticsChargeRequest(orderId);

        bool isPaid = false;
        // The handled codes are 0, 1, 2, 3, 4 and 7. Any other code leaves msg1 and msg2 unchanged
        // and goes on to the server check.
        switch (code)
        {
            // Success goes to the UI at once and sets isPaid, so no server check is made for this
            // order.
            case 0:
                msg1 = msg_;
                msg2 = "Pay Success";
                //逻辑处理发放道具
                isPaid = true;
                OnPurchseSuccess();
                break;
            case 1:
                msg1 = msg_;
                msg2 = "Pay Fail";
                break;
            case 2:
                msg1 = msg_;
                msg2 = "Pay Cancel";
                break;
            case 3:
                msg1 = msg_;
                msg2 = "kPayNetworkError";
                break;
            case 4:
                msg1 = msg_;
                msg2 = "kPayProductionInforIncomplete";
                break;
            // Code 7 resets the SDK pay state and calls Purchase again with the same item. It
            // returns early, so no server check runs for this attempt, and each further 7 starts
            // another attempt.
            case 7:
                msg1 = msg_;
                msg2 = "kPayNowPaying";
                OnPurchseFail(msg_);
                AnySDKIAP.getInstance().resetPayState();
                Purchase(currentShopItem);
                return;
        }

        // For codes 1 to 4 and any unknown code, the outcome is decided by the server reply that
        // OnOrderIdChecked receives.
        if (!isPaid)
        {
            netManager.checkOrderId(orderId, OnOrderIdChecked);
        }
    }
    /// <summary>
    /// Expects JSON shaped like {"errno":"0","data":{"pay_status":"1"}}. A non-"0" errno, a missing
    /// data or a missing pay_status leaves the UI untouched.
    /// </summary>
    private void OnOrderIdChecked(string result)
    {
        JsonData temp = JsonMapper.ToObject(result);
        if (temp != null && temp.Keys.Contains("errno"))
        {
            // The string cast throws InvalidCastException if errno comes back as a JSON number and
            // not a string; the same holds for pay_status.
            string errno = (string)temp["errno"];
            if (errno.Equals("0"))
            {
                if (temp.Keys.Contains("data"))
                {
                    JsonData data = temp["data"];
                    if (data.Keys.Contains("pay_status"))
                    {
                        // Only the exact string "1" counts as paid. Any other value shows the
                        // failure UI.
                        if (((string)data["pay_status"]).Equals("1"))
                        {
                            uiManager.OnPurchaseSuccess(currentShopItem);
                        }
                        else
                        {
                            uiManager.OnPurchaseFail();
                        }
                    }
                }
            }
            else
            {

            }
        }
    }
    /// <summary>
    /// 购买成功响应事件
    /// </summary>
    void OnPurchseSuccess()
    {
        // The UI is updated first, and then the charge success is logged under the order id stored
        // by IAPExternalCall.
        uiManager.OnPurchaseSuccess(currentShopItem);
        OnAnalyticsChargeSuccess(strOrderID);
    }
    /// <summary>
    /// 购买失败响应事件
    /// </summary>
    public static void OnPurchseFail(string error)
    {
    }

    public static void ShareApp()
    {
    }
}
