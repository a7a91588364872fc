/*
 * Holds the player's persistent progress and settings on one shared instance reached through
 * Instance: currencies, opened locations, per-location records, beetle choices, and counters that
 * decide when bundle offers, interstitials and hint messages appear. Most values live in keyed
 * PlayerData cached fields. Most setters clamp input first and raise their change event only when
 * the cached field's SetValue returns true. Nested classes group related state, and several reach
 * back through Player.Instance, so they depend on that instance being available. Bugs, MadeBugs
 * and Snapshots are built lazily on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VelbeZo.Gameplay;
using UnityEngine;
using Hive;
using VelbeZo;

public sealed class Player : PlayerData
{
	/// <summary>
	/// Caps the value OpenedLocation reports and sizes the per-location flag array in
	/// CachedKeyLimitMessage.
	/// </summary>
	public const int LOCATIONS_COUNT = 4;

	private const string RANDOM_BEETLE_ID = "Random";

	/// <summary>
	/// The nested classes below reach this same object through this property instead of holding a
	/// reference.
	/// </summary>
	public static Player Instance { get { return Player.GetInstance<Player> (); } }
	
	/************ NoAds *************/

	public delegate void OnBooleanValueChangeHandler(bool value);
	public event OnBooleanValueChangeHandler OnNoAdsChange;
	private PlayerData.CachedBoolean _isNoAdsPurchased = new PlayerData.CachedBoolean("Player.NoAds", false);
	
	public bool IsNoAdsPurchased
	{
		get { return this._isNoAdsPurchased.GetValue(); }
		set
		{
			// OnNoAdsChange is raised only when SetValue returns true.
			if(_isNoAdsPurchased.SetValue(value))
				if (OnNoAdsChange != null)
					OnNoAdsChange(value);
		}
	}

	/************ Coins *************/

	public delegate void OnIntValueChangeHandler(int value);
	public event OnIntValueChangeHandler OnCoinsChange;
	private PlayerData.CachedInt32 _coins = new PlayerData.CachedInt32("Player.Coins", 0);
	public int Coins
	{
		get { return this._coins.GetValue(); }
		set
		{
			// Negative results are stored as zero: spending 50 with 30 coins leaves 0.
			value = Math.Max(0, value);
			
			if(_coins.SetValue(value))
				if (OnCoinsChange != null)
					OnCoinsChange(value);

			// Runs on every assignment, including one that leaves the value unchanged, so the
			// message tracker sees each coin value.
			OpenBugLimitMessage.OnCoinsChange(value);
		}
	}

	/************ BugCoins *************/

	public event OnIntValueChangeHandler OnAddedBugCoinsDelta;
	public event OnIntValueChangeHandler OnBugCoinsChange;
	private PlayerData.CachedInt32 _bugCoins = new PlayerData.CachedInt32("Player.BugCoins", 0);
	public int BugCoins
	{
		get { return this._bugCoins.GetValue(); }
		set
		{
			// lastValue and delta both come out as new minus old: going from 10 to 25 gives 15 for
			// the analytics call, for BugCoinsLastAddedCount and for OnAddedBugCoinsDelta. Setting
			// -5 from 10 clamps to 0 and gives -10.
			var lastValue = BugCoins;
			
			value = Math.Max(0, value);
			var delta = value - _bugCoins.GetValue();
			
			if(_bugCoins.SetValue(value))
			{
				// Persisted, and negative when bug coins were spent.
				BugCoinsLastAddedCount = value - lastValue;

				VelbeZo.Analytics.DesignEventGetHC2(delta);

				if (OnBugCoinsChange != null)
					OnBugCoinsChange(value);
				if (OnAddedBugCoinsDelta != null)
					OnAddedBugCoinsDelta(value - lastValue);
			}
		}
	}
	private PlayerData.CachedInt32 _bugCoinsLastAddedCount = new PlayerData.CachedInt32("Player.BugCoinsLastAddedCount", 0);
	public int BugCoinsLastAddedCount
	{
		get { return _bugCoinsLastAddedCount.GetValue(); }
		// Not clamped; any value is stored as given.
		set { _bugCoinsLastAddedCount.SetValue(value); }
	}

	
	/************ Keys *************/
	
	public event OnIntValueChangeHandler OnKeysChange;
	private PlayerData.CachedInt32 _keys = new PlayerData.CachedInt32("Player.Keys", 0);
	public int Keys
	{
		get { return this._keys.GetValue(); }
		set
		{
			value = Math.Max(0, value);
			
			if(_keys.SetValue(value))
				if (OnKeysChange != null)
					OnKeysChange(value);
		}
	}

	/************ 2XDoubleCoins *************/

	public class CachedDoubleCoins
	{
		/// <summary>
		/// Length of a timed boost in minutes.
		/// </summary>
		public const int PERIOD_MIN = 25;

		private PlayerData.CachedBoolean _x2Forever = new PlayerData.CachedBoolean("Player.DoubleCoinsForever", false);
		/// <summary>
		/// Defaults to DateTime.MinValue, so IsTimedActive stays false until NewTimedDoubleCoins is
		/// first called.
		/// </summary>
		private PlayerData.CachedDateTime _x2EndTime = new PlayerData.CachedDateTime("Player.DoubleCoinsTimed", DateTime.MinValue);

		public bool IsForeverActive
		{ 
			get
			{
				return _x2Forever.GetValue();
			}
			set
			{
				// Assigning false is ignored, so once the permanent boost is set it cannot be
				// cleared through this property.
				if(value == false)
					return;

				_x2Forever.SetValue(value);
			}
		}
		public DateTime X2EndTime {get { return _x2EndTime.GetValue(DateTimeKind.Utc); }}

		/// <summary>
		/// Restarts the window from now instead of extending it: calling with 10 minutes left
		/// leaves 25 minutes, not 35.
		/// </summary>
		public void NewTimedDoubleCoins() {_x2EndTime.SetValue(DateTime.UtcNow.AddMinutes(PERIOD_MIN));}
		public bool IsActive
		{
			get { return IsForeverActive || IsTimedActive; }
		}
		public bool IsTimedActive
		{
			get { return X2EndTime > DateTime.UtcNow; }
		}
	}

	public CachedDoubleCoins DoubleCoins = new CachedDoubleCoins();
	/************ Locations *************/

	private PlayerData.CachedInt32 _openedLocation = new PlayerData.CachedInt32 ("Player.Location", 0);
	public event OnIntValueChangeHandler OnOpenedLocationChange;
	public int OpenedLocation 
	{
		// The stored value may go up to 1000, but reads are capped at the last index: a stored 5
		// reads as 3.
		get { return Math.Min (this._openedLocation.GetValue (), LOCATIONS_COUNT - 1); }
		set 
		{ 
			// The change event carries the clamped, uncapped value that was stored.
			value = Mathf.Clamp (value, 0, 1000);
			if(_openedLocation.SetValue(value))
				if (OnOpenedLocationChange != null)
					OnOpenedLocationChange(value);
		}
	}
	public bool IsOpenedAllLocations { get { return OpenedLocation == LOCATIONS_COUNT - 1; } } 

	private PlayerData.CachedInt32 _location = new PlayerData.CachedInt32 ("Player.PlayedLocation", 0);
	public int PlayedLocation
	{
		get { return this._location.GetValue (); }
		// Clamped against OpenedLocation at the moment of writing, so the played location can
		// never be set past the highest opened one.
		set { this._location.SetValue (Mathf.Clamp (value, 0, OpenedLocation)); }
	}

	/************ Records *************/

	public class RecordList
	{
		private const string KEY = "Player.Records";
		
		/// <summary>
		/// One cached field per location index, created on first read or write.
		/// </summary>
		private Dictionary<int, PlayerData.CachedInt32> _values;
		
		public RecordList()
		{
			_values = new Dictionary<int, PlayerData.CachedInt32>();
		}

		public int this[int index]
		{
			get { return this.GetOrCreate(index).GetValue(); }
			set
			{
				var record = GetOrCreate(index);
				
				// Only a higher value replaces the record: with 500 stored, 300 is ignored and 800
				// is saved.
				if(value > record.GetValue())
					record.SetValue(value);
			}
		}

		private PlayerData.CachedInt32 GetOrCreate(int index)
		{
			if(_values.ContainsKey(index) == false)
			{
				// For example, index 2 is stored under "Player.Records.2".
				var value = new PlayerData.CachedInt32(string.Format("{0}.{1}", KEY, index), 0);
				_values.Add(index, value);
				return value;
			}
			else
				return _values[index];
		}

		/// <summary>
		/// Records are kept in ten-thousandths of a meter: 12345 becomes 1.2345, which ToTextMeters
		/// renders with two decimals in the current culture, e.g. "1.23m".
		/// </summary>
		public static float ToMeters(int value) { return value / 10000f; }

		public static string ToTextMeters(int value) { return string.Format("{0:N2}m", ToMeters(value)); }
	}

	public RecordList Records = new RecordList();

	/************ Bundle *************/
	
	public class CachedBundle
	{
		private const float FIRST_LIMIT_METERS = 1f;
		private const float LIMIT_METERS = 2f;
		
		
		private PlayerData.CachedSingle _totalMeters;
		private PlayerData.CachedBoolean _firstBundle;
		
		/// <summary>
		/// Held in memory only and cleared by every Show call.
		/// </summary>
		private bool _newRecord;
		
		public CachedBundle(string key)
		{
			_totalMeters = new PlayerData.CachedSingle(string.Format("{0}.TotalMeters", key), 0);
			_firstBundle = new PlayerData.CachedBoolean(string.Format("{0}.FirstBundle", key), true);
		}
		
		private float Limit { get{ return _firstBundle.GetValue() ? FIRST_LIMIT_METERS : LIMIT_METERS; } }
		
		public void NewMeters(float value) { _totalMeters.SetValue(_totalMeters.GetValue() + value); }
		public void NewRecord() { _newRecord = true; }
		
		private bool IsConsumed
		{
			get
			{
				var player = Player.Instance;
				// Once all three are true, the bundle is never shown again.
				return player.IsNoAdsPurchased && player.IsOpenedAllLocations && player.DoubleCoins.IsForeverActive;
			}
		}

		public bool Show(Action cb)
		{
			var show = false;
			// For example, on the first bundle, with 1.5 accumulated meters and a record set since
			// the last Show, the dialog opens. The limit then becomes 2 and the meter total
			// restarts at 0.
			if(IsConsumed == false && _newRecord && _totalMeters.GetValue() > Limit)
			{
				show = true;
				
				_firstBundle.SetValue(false);
				_totalMeters.SetValue(0);
				// cb is not called right away here. It runs from the dialog's result callback.
				var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Bundle", null, delegate(Hive.Dialog sender, string result)
				                                                 {
					if(cb != null) { cb(); }
				}, "CANCELED");
				DialogManager.Instance.OpenDialog(intention);
			}
			else if(cb != null) { cb(); }
			// Cleared on both branches, so a record only counts toward the next Show call.
			_newRecord = false;
			return show;
		}
	}
	
	public CachedBundle Bundle = new CachedBundle("Bundle");

	/************ Locations Open Message *************/
	
	public class CachedKeyLimitMessage
	{
		/// <summary>
		/// One flag per location, each defaulting to true.
		/// </summary>
		private PlayerData.CachedBoolean[] _enableMessages;
		
		public CachedKeyLimitMessage(string key)
		{
			_enableMessages = new PlayerData.CachedBoolean[LOCATIONS_COUNT];
			for(var i = 0; i < LOCATIONS_COUNT; i++)
				_enableMessages[i] = new PlayerData.CachedBoolean(string.Format("{0}.State{1}", key, i), true);
		}
		
		public bool State
		{
			get
			{
				// Index of the next location still to open. Past the last location, there is
				// nothing left to announce.
				var nextLocation = Player.Instance.OpenedLocation + 1;
				
				if(nextLocation >= LOCATIONS_COUNT)
					return false;
				
				// The next location's entry in PriceList.LOCATIONS is compared with Keys. The
				// message applies only once the player holds at least that many.
				var value = PriceList.LOCATIONS[nextLocation];
				if(value > Player.Instance.Keys)
					return false;
				
				return _enableMessages[nextLocation].GetValue();
			}
		}

		public void DisableMessage(int location)
		{
			if(location >= LOCATIONS_COUNT)
				return;

			_enableMessages[location].SetValue(false);
		}
	}
	
	public CachedKeyLimitMessage KeyLimitMessage = new CachedKeyLimitMessage("KeyLimit");
	
	/************ BugCollection *************/

	public class CachedOpenBugLimitMessage
	{
		private PlayerData.CachedInt32 _coins;
		private PlayerData.CachedBoolean _active;
		private PlayerData.CachedBoolean _firstBugOpened;
		
		public CachedOpenBugLimitMessage(string key)
		{
			_coins = new PlayerData.CachedInt32(string.Format("{0}.Coins", key), 0);
			_active = new PlayerData.CachedBoolean(string.Format("{0}.Active", key), false);
			_firstBugOpened = new PlayerData.CachedBoolean(string.Format("{0}.FirsOpen", key), false);
		}

		public void OnCoinsChange(int value)
		{
			// Active turns on only when coins cross upward to 15. Going from 14 to 15 sets it, but
			// 20 to 30 does not. A drop below 15 and a later rise sets it again. This method never
			// clears it.
			var newActive = value >= 15 && _coins.GetValue() < 15;

			if(newActive)
				_active.SetValue(true);

			_coins.SetValue(value);
		}
		
		public bool Active
		{
			get 
			{
				return _active.GetValue();
			}
			set
			{
				_active.SetValue(value);
			}
		}
		
		/// <summary>
		/// Reads the live coin total and stays true until OnOpenBug is called.
		/// </summary>
		public bool ActiveFirsOpen { get {return Player.Instance.Coins >= 15 && !_firstBugOpened.GetValue(); } } 
		
		public void OnOpenBug()
		{
			_firstBugOpened.SetValue(true);
			_active.SetValue (false);
		}
	}
	
	public CachedOpenBugLimitMessage OpenBugLimitMessage = new CachedOpenBugLimitMessage("OpenBugLimit");
	
	public class BugCollection
	{
		public const string STARTED_BUG = "Ladybug";
		public const string FACEBOOK_SPEC = "Scarlet_lily_beetle";
		private static readonly string[] SPEC_BUGS = new[] {FACEBOOK_SPEC};

		private class BugList
		{
			/// <summary>
			/// Each list is persisted as a single comma-joined string.
			/// </summary>
			private const char SEPARATOR = ',';
			
			private PlayerData.CachedString _value;
			private List<string> _names;
			
			public BugList(string key) { _value = new PlayerData.CachedString(key, string.Empty); }
			
			public ReadOnlyCollection<string> All { get { return Names.AsReadOnly(); } }

			private List<string> Names { get
				{
					// Parsed once per instance. Empty entries are dropped, so an empty stored
					// string yields an empty list.
					if(_names == null)
						_names = new List<string>(_value.GetValue().Split(new[] { SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
					return _names;
				}}
			
			public int Count { get { return Names.Count; } }
			
			public bool Add(string id)
			{
				if(Names.Contains(id))
					return false;
				
				Names.Add(id);
				
				SaveData();
				
				return true;
			}

			/// <summary>
			/// Skips ids already present, then saves once even if nothing was added.
			/// </summary>
			public void AddRange(string[] ids)
			{
				foreach(var id in ids)
				{
					if(Names.Contains(id))
						continue;
					
					Names.Add(id);
				}
				
				SaveData();
			}
			
			public bool Remove(string id)
			{
				if(!Names.Contains(id))
					return false;
				
				Names.Remove(id);
				
				SaveData();
				
				return true;
			}
			
			private void SaveData()
			{
				var value = string.Join(SEPARATOR.ToString(), Names.ToArray());
				_value.SetValue(value);
			}
		}
		
		public BugCollection()
		{
			// Seeding runs once, guarded by a persisted flag. Field initializers, including
			// _created, run before this body despite being declared below. The spec list is
			// filled, every library beetle is placed in the locked list, and the starter bug is
			// then unlocked, which removes it from the locked list.
			if (!_created.GetValue()) 
			{
				_specBugs.AddRange(SPEC_BUGS);

				var beetles = BeetleLib.Instance;
				var lockedBugs = new string[beetles.Count];
				for(var i = 0; i < beetles.Count; i++)
					lockedBugs[i] = beetles[i].Id;
				
				_lockedBugs.AddRange(lockedBugs);
				Unlock(STARTED_BUG);
				_created.SetValue (true);
			}
		}

		private BugList _unlockedBugs = new BugList("UnlockedBugs");
		private BugList _lockedBugs = new BugList("LockedBugs");
		private BugList _specBugs = new BugList("SpecBugs");
		/// <summary>
		/// Held in memory only.
		/// </summary>
		private string _lastUnlocked;

		public OnIntValueChangeHandler OnUnlockedChanged;

		/// <summary>
		/// After a restart, this falls back to the last entry of the unlocked list.
		/// </summary>
		public string LastUnlocked {get {return string.IsNullOrEmpty(_lastUnlocked) ? _unlockedBugs.All.LastItem() : _lastUnlocked;}}
		public ReadOnlyCollection<string> Unlocked      { get { return _unlockedBugs.All; } }
		public ReadOnlyCollection<string> Locked        { get { return _lockedBugs.All; } }
		public ReadOnlyCollection<string> Spec        { get { return _specBugs.All; } }

		/// <summary>
		/// Compares counts only: true when the locked list has more entries than the spec list.
		/// </summary>
		public bool IsExsistBugsForOpen() { return _lockedBugs.Count > _specBugs.Count; }

		public bool Unlock(string id)
		{
			// Set even when the bug was already unlocked.
			_lastUnlocked = id;
			
			if(_unlockedBugs.All.Contains(id))
			{
				// A repeat unlock grants the beetle's CostBugCoins as bug coins and returns false,
				// leaving the lists untouched.
				var beetle = BeetleLib.Instance.Get(id);
				
				Player.Instance.BugCoins += beetle.CostBugCoins;
				
				return false;
			}
			
			_lockedBugs.Remove(id);
			_specBugs.Remove(id);
			
			_unlockedBugs.Add(id);
			
			var count = _unlockedBugs.All.Count;
			
			// Achievement progress is set to the new total of unlocked bugs.
			Achievements.UnlockXBugs.Value = count;
			
			if(OnUnlockedChanged != null)
				OnUnlockedChanged(count);

			return true;
		}

		public bool IsAllOpened { get { return _lockedBugs.All.Count == 0; } }
		private PlayerData.CachedBoolean _created = new PlayerData.CachedBoolean ("BugCollection.Created", false);
	}

	public class MadeBugCollection
	{
		private string _key;
		private Hive.Json.JsonArray _data;
		private List<MadeBeetleItem> _items;

		public MadeBugCollection(string key)
		{
			_key = key;
			
			// An absent array at the key starts an empty collection.
			_data = Player.Instance.Data.OptArrayFromPath(key);
			if(_data == null)
				_data = new Hive.Json.JsonArray();
			
			_items = new List<MadeBeetleItem>(_data.Count);
			for(var i = 0; i < _data.Count; i++)
			{
				var itemData = _data[i] as Hive.Json.JsonObject;
				_items.Add(new MadeBeetleItem(itemData));
			}
		}

		public ReadOnlyCollection<MadeBeetleItem> All { get { return _items.AsReadOnly(); } }
		
		public MadeBeetleItem this[int index] { get { return _items[index]; } }
		
		public int Count { get { return _items.Count; } }
		
		public MadeBeetleItem Get(string id)
		{
			// Returns the first item with a matching Id, or null.
			return _items.Find(x => x.Id == id);
		}
		
		public MadeBeetleItem GetUsed()
		{
			// Null when the current UsedBeetleId names no made beetle.
			var id = Player.Instance.UsedBeetleId;
			
			return Get(id);
		}
		
		/// <summary>
		/// Rebuilds the JSON array from _items, then persists it.
		/// </summary>
		private void SerializeAll()
		{
			_data = new Hive.Json.JsonArray();
			
			for(var i = 0; i < _items.Count; i++)
				_data.Add(_items[i].Serialize());
			
			SaveData();
		}
		
		/// <summary>
		/// _items and _data are appended together so their indexes stay aligned. RemoveAt relies on
		/// this alignment.
		/// </summary>
		public void Add(MadeBeetleItem item)
		{
			_items.Add(item);
			_data.Add(item.Serialize());
			
			SaveData();
		}
		
		public void Remove(MadeBeetleItem item)
		{
			var index = _items.IndexOf(item);
			
			// IndexOf gives -1 for an unknown item, which RemoveAt logs as an error and then
			// ignores.
			RemoveAt(index);
		}
		
		public void RemoveAt(int index)
		{
			if(index < 0 || index >= _items.Count)
			{
				Debug.LogErrorFormat("Remove [{0}] not found", index);
				return;
			}
			
			_items.RemoveAt(index);
			_data.Remove(index);
			
			SaveData();
		}
		
		private void SaveData()
		{
			var player = Player.Instance;
			// Writes the whole array back under the key and calls SetDirty on the player.
			player.Data.SetArrayToPath(_key, _data);
			
			player.SetDirty();
		}
	}

	/************ Styles *************/
	
	private PlayerData.CachedString _usedBeetleId = new PlayerData.CachedString ("Player.UsedBeetle", "Ladybug");
	
	/// <summary>
	/// Besides real ids, this may hold the "Random" sentinel or an id prefixed with "[Made]". The
	/// default is "Ladybug".
	/// </summary>
	public string UsedBeetleId
	{
		get { return this._usedBeetleId.GetValue(); }
		set { this._usedBeetleId.SetValue(value); }
	}

	public bool IsRandomUsedBeetle { get { return UsedBeetleId == RANDOM_BEETLE_ID; } }

	public void SetRandomUsedBeetle() { UsedBeetleId = RANDOM_BEETLE_ID; }
	
	public bool IsMadeUsedBeetle { get { return UsedBeetleId.StartsWith("[Made]"); } }

	private BugCollection _bugs;
	/// <summary>
	/// The first access may run the BugCollection seeding constructor, which uses
	/// BeetleLib.Instance.
	/// </summary>
	public BugCollection Bugs
	{
		get
		{
			if(_bugs == null)
				_bugs = new BugCollection();
			
			return _bugs;
		}
	}

	private MadeBugCollection _madeBugs;
	public MadeBugCollection MadeBugs
	{
		get
		{
			if(_madeBugs == null)
				_madeBugs = new MadeBugCollection("CustomBugs");
			
			return _madeBugs;
		}
	}

	public string TextRecordInMeters() { return TextRecordInMeters(PlayedLocation); }
	/// <summary>
	/// A location with no record reads 0 and renders as "0.00m".
	/// </summary>
	public string TextRecordInMeters(int location) { return Player.RecordList.ToTextMeters(Records[location]); }
	public float RecordInMeters(int location) { return Player.RecordList.ToMeters(Records[location]); }

	public class CachedInterstitial
	{
		private const int FIRST_LIMIT = 12;
		private const int LIMIT = 4;
		private PlayerData.CachedBoolean _first;
		private PlayerData.CachedInt32 _sessions;

		public CachedInterstitial(string key)
		{
			_first = new PlayerData.CachedBoolean(string.Format("{0}.First", key), true);
			_sessions = new PlayerData.CachedInt32(string.Format("{0}.Sessions", key), 0);
		}

		private int Limit {get {return _first.GetValue() ? FIRST_LIMIT : LIMIT;}}

		public void ShowIfNeed(Action cb)
		{
			// Counts every call. The first interstitial comes on the 12th call, and after that on
			// every 4th call, since the counter resets each time one is shown.
			var value = _sessions.GetValue() + 1;
			_sessions.SetValue(value);
			if(value >= Limit)
			{
				_first.SetValue(false);
				_sessions.SetValue(0);
				// When shown, cb is passed to Interstitial.Show. Otherwise it is called
				// immediately.
				Interstitial.Show(cb);
			}
			else if(cb != null) { cb(); }
		}
	}

	public CachedInterstitial InterstitialControl = new CachedInterstitial("Interstitial");

	public const string SNAPSHOTS_KEY = "Snapshots";

	private SavedBodyParts.Snapshots _snapshots;
	/// <summary>
	/// Reports whether the snapshots were already created, without creating them.
	/// </summary>
	public bool SnapshotsExist { get { return _snapshots != null; } }
	public SavedBodyParts.Snapshots Snapshots
	{
		get
		{
			if(_snapshots == null)
				_snapshots = new SavedBodyParts.Snapshots(this, SNAPSHOTS_KEY);
			return _snapshots;
		}
	}

	public OnBooleanValueChangeHandler OnShowBanner;

	/// <summary>
	/// Not persisted.
	/// </summary>
	private bool _isShowedBanner;
	public bool IsShowedBanner 
	{ 
		get {return _isShowedBanner;}
		set
		{
			// OnShowBanner fires only on an actual change.
			if (_isShowedBanner != value)
			{
				_isShowedBanner = value;
				if (OnShowBanner != null)
					OnShowBanner(value);
			}
		}
	}
}
