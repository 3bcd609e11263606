/*
 * Example menu page that takes a product string in a text field and, when the button is pressed,
 * starts a canvas payment for it with HandleResult as the callback.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField(
                "Product: ",
                ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }
        

        private void CallFBPay()
        {
            // Passes the product, the "purchaseitem" action and a quantity of 1, leaves the
            // optional quantity, request, price point and test currency arguments null, and
            // reports through HandleResult.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
        }
       
    }
}
