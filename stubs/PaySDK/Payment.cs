// Stand-in for the payment SDK behind IIAPAnalysis: no payment is ever made; a pay window answers "fail|<productId>|<orderId>" (only a test may set TestPays).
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
            if (onResult != null) onResult((TestPays ? "success|" : "fail|") + productId + "|" + orderId);
        }

        public static void Exit() { Exited = true; Debug.Log("PaySDK: exit"); }
        public static void ShowMoreGame() { Debug.Log("PaySDK: more games"); }
    }
}
