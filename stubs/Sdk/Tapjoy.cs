// Stand-in for the Tapjoy Unity plugin (TapjoyUnity.Tapjoy, TapjoyUnity.TJPlacement).
// A plain stand-in written from the game's calls (MyTapjoyManager). Connect succeeds in the next
// frame, or never when there is no internet.
// The currency earned on the offer wall is what its server keeps for this phone: here the file
// tapjoy.txt in the data folder (one whole number, 0 when missing), which a player may edit.
// A requested placement has content at once and raises TJPlacement.OnContentReady.
// ShowContent prints and uses the content up, until it is requested again; the content is a
// video, which raises OnVideoStart and OnVideoComplete in the next frame, after the game's own
// code that follows ShowContent. OnVideoError is never raised.
// Events below that the stand-in never raises are kept because the game subscribes to them.
#pragma warning disable 0067

using System;
using System.IO;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		private const string CurrencyName = "coins";

		// Currency earned on the offer wall and not yet spent.
		private static int Balance
		{
			get { return File.Exists(BalanceFile) ? int.Parse(File.ReadAllText(BalanceFile).Trim()) : 0; }
			set { File.WriteAllText(BalanceFile, value.ToString()); }
		}

		private static string BalanceFile
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "tapjoy.txt"); }
		}

		private static bool connected;

		public static event Action OnConnectSuccess;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;

		public static bool IsConnected
		{
			get { return connected; }
		}

		public static void Connect()
		{
			UnityEngine.Debug.Log("[Tapjoy] Connect");
			if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
			{
				NextFrame(() =>
				{
					connected = true;
					if (OnConnectSuccess != null)
					{
						OnConnectSuccess();
					}
				});
			}
		}

		// Tapjoy answers after the calling code has run: here in the engine's next frame.
		internal static void NextFrame(Action reply)
		{
			new UnityEngine.GameObject("Tapjoy").AddComponent<Reply>().reply = reply;
		}

		private class Reply : UnityEngine.MonoBehaviour
		{
			internal Action reply;

			void Update()
			{
				reply();
				Destroy(gameObject);
			}
		}

		internal static void PlayVideo()
		{
			if (OnVideoStart != null)
			{
				OnVideoStart();
			}
			if (OnVideoComplete != null)
			{
				OnVideoComplete();
			}
		}

		public static void GetCurrencyBalance()
		{
			int balance = Balance;
			UnityEngine.Debug.Log("[Tapjoy] GetCurrencyBalance " + CurrencyName + " " + balance);
			if (OnGetCurrencyBalanceResponse != null)
			{
				OnGetCurrencyBalanceResponse(CurrencyName, balance);
			}
		}

		public static void SpendCurrency(int amount)
		{
			Balance -= amount;
			UnityEngine.Debug.Log("[Tapjoy] SpendCurrency " + amount + " balance " + Balance);
		}

		public static void ShowOffers()
		{
			UnityEngine.Debug.Log("[Tapjoy] ShowOffers");
		}
	}

	public class TJPlacement
	{
		private readonly string name;
		private bool requested;

		public static event Action<TJPlacement> OnContentReady;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			UnityEngine.Debug.Log("[Tapjoy] CreatePlacement " + name);
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return name;
		}

		public void RequestContent()
		{
			UnityEngine.Debug.Log("[Tapjoy] RequestContent " + name);
			requested = true;
			if (OnContentReady != null)
			{
				OnContentReady(this);
			}
		}

		public bool IsContentAvailable()
		{
			return requested;
		}

		public bool IsContentReady()
		{
			return requested;
		}

		public void ShowContent()
		{
			UnityEngine.Debug.Log("[Tapjoy] ShowContent " + name);
			requested = false;
			Tapjoy.NextFrame(Tapjoy.PlayVideo);
		}
	}
}
