// Stand-in for XNA Framework 3.1 (not the real XNA): the Guide and gamer services, with no Xbox LIVE.
// Nobody signs in and the sign-in pane shows nothing. The game is unpaid: IsTrialMode answers true,
// and only a test's own call (Guide.SimulateTrialMode = false) makes it the full game; the
// marketplace sells nothing. The storage device selector completes on a later frame, pumped by
// GamerServicesComponent, and the Guide is visible meanwhile.
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum NotificationPosition { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight }

    public static class Guide
    {
        static SelectorResult selector;

        static Guide()
        {
            SimulateTrialMode = true;
        }

        public static bool SimulateTrialMode { get; set; }
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return selector != null; } }
        public static NotificationPosition NotificationPosition { get; set; }

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }

        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            if (selector != null) throw new InvalidOperationException("The Guide is already visible.");
            selector = new SelectorResult(callback, state);
            return selector;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        /// <summary>One frame of the Guide: a selector opened during the last frame completes now.</summary>
        internal static void Update()
        {
            SelectorResult pending = selector;
            if (pending == null) return;
            if (!pending.shown)
            {
                pending.shown = true;
                return;
            }
            selector = null;
            pending.IsCompleted = true;
            if (pending.callback != null) pending.callback(pending);
        }

        class SelectorResult : IAsyncResult
        {
            internal readonly AsyncCallback callback;
            internal bool shown;

            internal SelectorResult(AsyncCallback callback, object state)
            {
                this.callback = callback;
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public bool IsCompleted { get; internal set; }
            public bool CompletedSynchronously { get { return false; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(IsCompleted); } }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
            base.Update(gameTime);
        }
    }

#pragma warning disable 67 // nobody signs in or out here
    public class SignedInGamer
    {
        static readonly ReadOnlyCollection<SignedInGamer> nobody = new ReadOnlyCollection<SignedInGamer>(new SignedInGamer[0]);

        SignedInGamer() { }

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public static ReadOnlyCollection<SignedInGamer> SignedInGamers { get { return nobody; } }

        public PlayerIndex PlayerIndex { get; private set; }
    }
#pragma warning restore 67

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }
}
