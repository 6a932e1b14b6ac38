/*
 * Trigger action that makes a StackLayout blink. It waits 200 ms, fades it out over 250 ms, waits
 * 200 ms again and fades it back in over 250 ms.
 */
using evdetro.Data;
using evdetro.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
#pragma warning disable CS0618 // Type or member is obsolete
namespace evdetro.Views
{
    public class ButtonTrigerAction : TriggerAction<StackLayout>
    {
        /// <summary>
        /// Returns the shared static Стиль.СтильСервиса instance.
        /// </summary>
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        /// <summary>
        /// Set by Invoke; ВернутьЦвет reads it, so it is null until the first Invoke.
        /// </summary>
        StackLayout bt;
        async protected override void Invoke(StackLayout button)
        {
            bt = button;
            await Task.Delay(200);
            await button.FadeTo(0, 250);
            await Task.Delay(200);
            await button.FadeTo(1, 250);
            

        }
        void ВернутьЦвет()
        {
            // Blocks the calling thread for one second, then clears the stored layout's background
            // to transparent.
            System.Threading.Thread.Sleep(1000);
            bt.BackgroundColor = new Xamarin.Forms.Color(0, 0, 0, 0);
        }
    }
}
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
#pragma warning restore CS0618 // Type or member is obsolete
