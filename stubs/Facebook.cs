// Stand-in for the Facebook SDK: FB.Canvas.Pay is a billing service and always answers, on the
// callback, that nothing was paid (cancelled). MenuBase is the SDK example screens' base: it draws
// the screen from OnGUI through GetGui and shows the last result that HandleResult got.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public class PayResult
    {
        public bool Cancelled;
        public string RawResult;
    }

    public static class FB
    {
        public static class Canvas
        {
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency, Action<PayResult> callback)
            {
                callback(new PayResult { Cancelled = true, RawResult = $"{action} {quantity} x {product}: cancelled, nothing paid" });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse = string.Empty;

        protected abstract void GetGui();

        protected void OnGUI()
        {
            GetGui();
            GUILayout.Label(LastResponse);
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label) => GUILayout.Button(label);

        protected void HandleResult(PayResult result) => LastResponse = result.RawResult;
    }
}
