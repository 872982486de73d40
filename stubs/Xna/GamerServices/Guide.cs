// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.Guide (the console system
// dialogs) and MessageBoxIcon. Dialogs are not drawn: a message box prints its title and text to
// the console and is dismissed at once; sign-in gives a local offline profile; the marketplace
// sells nothing, so the game stays a trial.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Input;

[assembly: InternalsVisibleTo("BombAvoider.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Alert
    }

    public static class Guide
    {
        // Unpaid. Only a test may set it (the setter is internal to the stand-ins and the tests).
        public static bool IsTrialMode { get; internal set; } = true;

        // True only while a dialog is showing.
        public static bool IsVisible { get; private set; }

        // The pad that asks is the one holding A or Start (the press that opened sign-in); with
        // none held, the first pad.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (onlineOnly)
                return;
            PlayerIndex asking = PlayerIndex.One;
            for (int i = 3; i >= 0; i--)
            {
                GamePadState state = GamePad.GetState((PlayerIndex)i);
                if (state.IsButtonDown(Buttons.A) || state.IsButtonDown(Buttons.Start))
                    asking = (PlayerIndex)i;
            }
            Gamer.SignIn(asking);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Show("Marketplace", "Nothing can be bought here; the game stays a trial.");
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            Show("Message", text);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(title, text, buttons, focusButton, icon, callback, state);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Show(title, text);
            return CompletedAsyncResult.Complete(null, callback, state);
        }

        // The index of the button chosen; null, as every box is dismissed.
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedAsyncResult)result).Result;
        }

        private static void Show(string title, string text)
        {
            IsVisible = true;
            Console.WriteLine(title);
            Console.WriteLine(text);
            IsVisible = false;
        }
    }
}
