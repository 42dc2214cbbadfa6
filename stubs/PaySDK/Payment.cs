// Stand-in for the payment SDK behind IIAPAnalysis: no payment is ever made; a pay window answers "fail|<productId>|<orderId>" on a later frame, after the window (only a test may set TestPays).
using System;
using UnityEngine;

namespace PaySDK
{
    public static class Payment
    {
        static Action<string> onResult;
        public static bool TestPays;
        public static bool Exited;

        public static void Init(Action<string> onResult) { Payment.onResult = onResult; }

        public static void ShowPayWindow(string productId, string productName, string orderId)
        {
            Debug.Log("PaySDK: pay window for " + productName + " (" + productId + "), order " + orderId);
            new GameObject("PaySDK").AddComponent<PayWindow>().result = (TestPays ? "success|" : "fail|") + productId + "|" + orderId;
        }

        class PayWindow : MonoBehaviour
        {
            public string result;
            void Start() { if (onResult != null) onResult(result); Destroy(gameObject); }
        }

        public static void Exit() { Exited = true; Debug.Log("PaySDK: exit"); }
        public static void ShowMoreGame() { Debug.Log("PaySDK: more games"); }
    }
}
