/*
 * Runs the game's single Android activity. On create it connects to Google Play in-app billing,
 * loads or creates the player profile in a binary file, and hosts the GLMain view. When billing
 * connects it queries the crystal products and consumes owned purchases; each consumed crystal
 * pack credits the profile and rewrites the save file through UpdateData. ReadData and UpdateData
 * share one byte layout, so any change to one must be mirrored in the other. Pause, resume and
 * back events are forwarded to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;

namespace WormTD
{
	/// <summary>
	/// ConfigurationChanges lists Orientation, so an orientation change is delivered to the running
	/// activity rather than destroying and recreating it, which would reconnect billing and reload
	/// the save file.
	/// </summary>
	[Activity (Label = "Worm TD", MainLauncher = true , ScreenOrientation=Android.Content.PM.ScreenOrientation.Reverse , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation )]			
	public class MainActivity : Activity
	{

		/// <summary>
		/// Rendering surface that receives the shared profile and the pause, resume and back
		/// events.
		/// </summary>
		private GLMain view;
		#region data
		/// <summary>
		/// Full path of the save file, set by InitData and reused by every UpdateData write.
		/// </summary>
		private string m_filePath = "";
		#endregion

		#region In App Billing
		/// <summary>
		/// Billing connection created in InitInAppPurchase; its BillingHandler is only used after
		/// OnConnected fires.
		/// </summary>
		private InAppBillingServiceConnection m_serviceConnection;
		/// <summary>
		/// Product details returned by the inventory query; BuyProduct indexes straight into this
		/// list.
		/// </summary>
		private IList<Product> m_products;

		/// <summary>
		/// Player data that the save file fills in and that purchases credit with crystals.
		/// </summary>
		protected Profile m_profile;
		protected bool m_isConnected = false;

		protected async void LoadAvailableProduct()
		{
			// The query names the four reserved test IDs and the four crystal packs.
			m_products = await m_serviceConnection.BillingHandler.QueryInventoryAsync(new List<string>(){
				ReservedTestProductIDs.Purchased,
				ReservedTestProductIDs.Canceled,
				ReservedTestProductIDs.Refunded,
				ReservedTestProductIDs.Unavailable,
				"crystal_2000",
				"crystal_4000",
				"crystal_8000",
				"crystal_16000"
			},
			ItemType.InAppPurchase);

			if (m_products != null)
			{
				// Purchases owned at startup are consumed here so a pack can be bought again and
				// its crystals are credited.
				var purchases = m_serviceConnection.BillingHandler.GetPurchases(itemType: ItemType.InAppPurchase);
				for(int i=0;i<purchases.Count;i++)
				{
					// Only purchases whose PurchaseState is 0 are consumed and credited.
					if(purchases[i].PurchaseState == 0)
					{
						bool didConsume = m_serviceConnection.BillingHandler.ConsumePurchase(purchases[i]);
						if(didConsume)
						{
							switch(purchases[i].ProductId)
							{
							case "crystal_2000":
								// The crystal amount comes from the product ID, so "crystal_4000"
								// adds 4000.
								m_profile.BuyCrystal(2000);
								break;
							case "crystal_4000":
								m_profile.BuyCrystal(4000);
								break;
							case "crystal_8000":
								m_profile.BuyCrystal(8000);
								break;
							case "crystal_16000":
								m_profile.BuyCrystal(16000);
								break;
							}
							// Saves after each credited purchase, so crystals already granted are
							// on disk before the next one is handled.
							UpdateData();
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a shop slot to a position in m_products, for example idx 1 gives gameIdx 6, the
		/// seventh product returned by the query; any idx outside 0 to 3 keeps the default of 5.
		/// </summary>
		public void BuyProduct(int idx)
		{
			int gameIdx = 5;
			switch(idx)
			{
			case 0:
				gameIdx = 5;
				break;
			case 1:
				gameIdx = 6;
				break;
			case 2:
				gameIdx = 7;
				break;
			case 3:
				gameIdx = 4;
				break;
			}
			m_serviceConnection.BillingHandler.BuyProduct(m_products[gameIdx]);
		
		}

		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			// Passes the purchase flow result to the billing handler, which then raises
			// OnProductPurchased or one of its error events.
			m_serviceConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
		}

		protected void InitInAppPurchase()
		{
			m_serviceConnection = new InAppBillingServiceConnection(this, "YOUR_GOOGLE_PLAY_LICENSE_KEY");
			// Handlers are attached only after the connection is made, because BillingHandler is
			// used inside this callback.
			m_serviceConnection.OnConnected += () => {
				m_serviceConnection.BillingHandler.BuyProductError += (int responseCode, string sku) => {  };

				m_serviceConnection.BillingHandler.OnProductPurchasedError += (int responseCode, string sku) => { };

				m_serviceConnection.BillingHandler.OnPurchaseFailedValidation += (Purchase purchase, string purchaseData, string purchaseSignature) => {};

				m_serviceConnection.BillingHandler.InAppBillingProcesingError += (message) => {};
				
				// After a completed purchase, every purchase still owned is consumed and credited,
				// not only the one passed in.
				m_serviceConnection.BillingHandler.OnProductPurchased += (int response, Purchase purchase, string purchaseData, string purchaseSignature)=>{
					var purchases = m_serviceConnection.BillingHandler.GetPurchases(itemType: ItemType.InAppPurchase);
					for(int i=0;i<purchases.Count;i++)
					{
						bool didConsume = m_serviceConnection.BillingHandler.ConsumePurchase(purchases[i]);
						if(didConsume)
						{
							switch(purchases[i].ProductId)
							{
							case "crystal_2000":
								m_profile.BuyCrystal(2000);
								break;
							case "crystal_4000":
								m_profile.BuyCrystal(4000);
								break;
							case "crystal_8000":
								m_profile.BuyCrystal(8000);
								break;
							case "crystal_16000":
								m_profile.BuyCrystal(16000);
								break;
							}
							UpdateData();
						}
					}
				};
				// Runs the inventory query and startup consumption once the handlers are in place.
				LoadAvailableProduct();
			};
			m_serviceConnection.OnInAppBillingError += (error, message) => { };
			m_serviceConnection.Connect();
		}
		#endregion

		#region OnEvent

		protected override void OnCreate (Bundle bundle)
		{
			// The billing connection starts before the profile exists; its callbacks use m_profile
			// later, when they fire.
			InitInAppPurchase();
			
			// The profile must exist before InitData, which fills it from the file or with
			// defaults.
			m_profile = new Profile(this);
			
			Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
			// Android requires window features to be requested before content is set, so this
			// comes before SetContentView.
			RequestWindowFeature (WindowFeatures.NoTitle);
			
			base.OnCreate (bundle);
			
			InitData ();
			
			view = new GLMain (this, m_profile);
			SetContentView (view);
		}
		/// <summary>
		/// Casts each char to one byte; for "Ann" it gives the three bytes of 'A', 'n' and 'n'.
		/// </summary>
		protected byte[] GetBytes(string str)
		{
			byte[] data = new byte[str.Length];
			char[] temp = str.ToCharArray();
			for(int i = 0; i < temp.Length; i++)
			{
				data[i] = (byte)temp[i];
			}
			return data;
		}
			/// <summary>
			/// Writes the length as a single byte and then one byte per char, so "Ann" takes 4
			/// bytes in the file.
			/// </summary>
			protected void WriteString(BinaryWriter fs, string val)
		{
			fs.Write((byte)val.Length);
			fs.Write(GetBytes(val), 0, val.Length);
		}
			
		/// <summary>
		/// Reverses WriteString: reads the length byte, then that many bytes, and casts each back
		/// to a char.
		/// </summary>
		protected void ReadString(BinaryReader br, ref string str)
		{
			byte len = br.ReadByte();
			byte[] data = new byte[len];
			br.Read(data, 0, len);
			char[] temp = new char[len];
			for(int i = 0; i < len; i++)
			{
				temp[i] = (char)data[i];
			}
			
			str = new string(temp, 0, len);
		}

		/// <summary>
		/// Reads fields in exactly the order UpdateData writes them, and fills the lists Profile
		/// already holds by index rather than resizing them.
		/// </summary>
		protected void ReadData(BinaryReader br)
		{
			
			m_profile.Version = br.ReadByte();
			
			// The sub-profile count and each array length are stored as one byte each ahead of
			// their entries.
			int subProfileLen = br.ReadByte();
			int dataArraylen = 0;
			for(int i=0;i<subProfileLen;i++)
			{
				string tempStr = "";
				ReadString(br, ref tempStr);
				m_profile.SubProfileList[i].Name = tempStr;
				m_profile.SubProfileList[i].IsExist = br.ReadBoolean();
				m_profile.SubProfileList[i].Crystal = br.ReadInt64();
				m_profile.SubProfileList[i].TotalCrystal = br.ReadInt64();
				m_profile.SubProfileList[i].TutorLvl = br.ReadByte();
				
				//UpgLvl
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].UpgLevel[j] = br.ReadInt32();

				}
				
				//MapData
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					// Each map group carries its own entry count, and each entry holds three Int32
					// scores for slots 0, 1 and 2.
					int secondArrayLen = br.ReadByte();
					for(int k=0;k<secondArrayLen;k++)
					{
						m_profile.SubProfileList[i].MapDataList[j][k].SetScore(0,br.ReadInt32());
						m_profile.SubProfileList[i].MapDataList[j][k].SetScore(1,br.ReadInt32());
						m_profile.SubProfileList[i].MapDataList[j][k].SetScore(2,br.ReadInt32());
					}
				}
				
				//WpnLock
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].WpnLockList[j] = br.ReadBoolean();

				}
				//DctLock
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].DctLockList[j] = br.ReadBoolean();
				}				
				
				//AwdLock
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].AwdLockList[j] = br.ReadBoolean();
				}

				//EnyTotal
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].EnyTotalList[j] = br.ReadInt32();
	
				}

				//TowerTotal
				dataArraylen = br.ReadByte();
				for(int j=0;j<dataArraylen;j++)
				{
					m_profile.SubProfileList[i].TwrTotalList[j] = br.ReadInt32();
	
				}
			}
			// Closing the reader also closes the FileStream opened in InitData.
			br.Close();
		}
		
		protected void InitData()
		{
			string sFileName ="wtdDt.dat";
			string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			// The save file "wtdDt.dat" lives in the app's MyDocuments folder.
			m_filePath = System.IO.Path.Combine(path, sFileName);
			
			if(File.Exists(m_filePath))
			{
				BinaryReader br = new BinaryReader(new FileStream(m_filePath, FileMode.OpenOrCreate));
				ReadData(br);
			}else
			{
				// With no save file, every sub-profile gets default values and the result is
				// written straight away by UpdateData.
				m_profile.Version = 0;
				
				for(int i=0;i<m_profile.SubProfileList.Count;i++)
				{
					m_profile.SubProfileList[i].Name = "";
					m_profile.SubProfileList[i].IsExist = false;
					// A new sub-profile starts with 1000 crystals, and TotalCrystal starts at the
					// same 1000.
					m_profile.SubProfileList[i].Crystal = 1000;
					m_profile.SubProfileList[i].TotalCrystal = 1000;
					m_profile.SubProfileList[i].TutorLvl = 0;
					for(int j=0;j<m_profile.SubProfileList[i].UpgLevel.Count;j++)
					{
						m_profile.SubProfileList[i].UpgLevel[j] = 0;	
					}
					for(int j=0;j<m_profile.SubProfileList[i].MapDataList.Count;j++)
					{
						for(int k=0;k<m_profile.SubProfileList[i].MapDataList[j].Count;k++)
						{
							// A score of -1 is stored in all three score slots of every map entry.
							m_profile.SubProfileList[i].MapDataList[j][k].SetScore(0, -1);
							m_profile.SubProfileList[i].MapDataList[j][k].SetScore(1, -1);
							m_profile.SubProfileList[i].MapDataList[j][k].SetScore(2, -1);
						}
					}
					for(int j=0;j<m_profile.SubProfileList[i].WpnLockList.Count;j++)
					{
						// The first three weapon entries are set true and the rest false.
						if(j<3)
							m_profile.SubProfileList[i].WpnLockList[j] = true;
						else
							m_profile.SubProfileList[i].WpnLockList[j] = false;
					}
					for(int j=0;j<m_profile.SubProfileList[i].DctLockList.Count;j++)
					{
						// Only the first DctLockList entry is false; all the others are true.
						if(j==0)
							m_profile.SubProfileList[i].DctLockList[j] = false;
						else
							m_profile.SubProfileList[i].DctLockList[j] = true;
					}
					for(int j=0;j<m_profile.SubProfileList[i].AwdLockList.Count;j++)
					{
						m_profile.SubProfileList[i].AwdLockList[j] = true;
					}
					for(int j=0;j<m_profile.SubProfileList[i].EnyTotalList.Count;j++)
					{
						m_profile.SubProfileList[i].EnyTotalList[j] = 0;
					}
					for(int j=0;j<m_profile.SubProfileList[i].TwrTotalList.Count;j++)
					{
						m_profile.SubProfileList[i].TwrTotalList[j] = 0;
					}
				}
				UpdateData();
				
				
			}
		}
		
		public void UpdateData()
		{
			// Rewrites the whole profile each time, in the order ReadData expects: version,
			// sub-profile count, then for each sub-profile its name, flags, crystals, tutorial
			// level and length-prefixed arrays.
			BinaryWriter fs = new BinaryWriter(new FileStream(m_filePath, FileMode.OpenOrCreate));
			fs.Write((byte)m_profile.Version);
			// Counts are cast to byte, which limits each list that round-trips through this format
			// to at most 255 entries.
			fs.Write((byte)m_profile.SubProfileList.Count);
			
			for(int i=0;i<m_profile.SubProfileList.Count;i++)
			{
				WriteString(fs, m_profile.SubProfileList[i].Name);
				fs.Write(m_profile.SubProfileList[i].IsExist);
				fs.Write(m_profile.SubProfileList[i].Crystal);
				fs.Write(m_profile.SubProfileList[i].TotalCrystal);
				fs.Write(m_profile.SubProfileList[i].TutorLvl);
				
				fs.Write((byte)m_profile.SubProfileList[i].UpgLevel.Count);
				for(int j=0;j<m_profile.SubProfileList[i].UpgLevel.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].UpgLevel[j]);	
				}
				
				fs.Write((byte)m_profile.SubProfileList[i].MapDataList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].MapDataList.Count;j++)
				{
					fs.Write((byte)m_profile.SubProfileList[i].MapDataList[j].Count);
					for(int k=0;k<m_profile.SubProfileList[i].MapDataList[j].Count;k++)
					{
						fs.Write(m_profile.SubProfileList[i].MapDataList[j][k].GetScore(0));
						fs.Write(m_profile.SubProfileList[i].MapDataList[j][k].GetScore(1));
						fs.Write(m_profile.SubProfileList[i].MapDataList[j][k].GetScore(2));
					}
				}
				
				fs.Write((byte)m_profile.SubProfileList[i].WpnLockList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].WpnLockList.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].WpnLockList[j]);
				}

				fs.Write((byte)m_profile.SubProfileList[i].DctLockList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].DctLockList.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].DctLockList[j]);	
				}
				
				fs.Write((byte)m_profile.SubProfileList[i].AwdLockList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].AwdLockList.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].AwdLockList[j]);	
				}
				
				fs.Write((byte)m_profile.SubProfileList[i].EnyTotalList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].EnyTotalList.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].EnyTotalList[j]);	
				}
				
				fs.Write((byte)m_profile.SubProfileList[i].TwrTotalList.Count);
				for(int j=0;j<m_profile.SubProfileList[i].TwrTotalList.Count;j++)
				{
					fs.Write(m_profile.SubProfileList[i].TwrTotalList[j]);	
				}
				
			}
			// Flushes and closes so the data reaches the file before the next write or read opens
			// it again.
			fs.Flush();
			fs.Close();
		}

		/// <summary>
		/// Ignores both arguments and saves every sub-profile through UpdateData().
		/// </summary>
		public void UpdateData(SubProfile subProfile, int idx)
		{
			UpdateData ();
		}

		void ShowToasterMessage(string msg)
		{
			Toast.MakeText(this, msg, ToastLength.Long).Show();
		}

		public override void OnBackPressed ()
		{
			
			// The view decides whether it handled Back; the activity's default back behaviour runs
			// only when it returns true.
			if (view.OnBackPressed ()) {
				base.OnBackPressed ();
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			// Pauses rendering after the activity pause, and the view is resumed again in
			// OnResume.
			view.Pause ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			view.Resume ();
		}

		protected override void OnDestroy()
		{
			// The connection is null only if InitInAppPurchase never ran.
			if(m_serviceConnection != null)
			{
				m_serviceConnection.Disconnect();
			}
			base.OnDestroy();
		}

		#endregion
	}

}
