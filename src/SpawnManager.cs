/*
 * Holds prefab references for UI and game objects and hands out instances from the PoolManager
 * pool named ObjectPool. Each Spawn method passes its matching prefab Transform to the pool,
 * spawns it with identity rotation at the origin or at a given position, and returns the component
 * of the same type from the spawned object. The scene instance is found lazily, cached in a static
 * field, and cleared when the application quits.
 */
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI.Extensions;

public class SpawnManager : PR_SpawnManager {

	/// <summary>
	/// Cached scene instance, filled on first access by the instance property and reset in
	/// OnApplicationQuit.
	/// </summary>
	private static SpawnManager s_Instance = null;
	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static SpawnManager instance {
		get {
			if (s_Instance == null) {
				// FindObjectOfType(...) returns the first SpawnManager object in the scene.
				s_Instance = FindObjectOfType(typeof(SpawnManager)) as SpawnManager;
			}			
			
			// If it is still null, log it
			if (s_Instance == null) {
				// The getter still returns null after logging, so callers that keep going will
				// fail when they first use the result.
				Debug.Log("Could not locate an SpawnManager object. \n You have to have exactly one SpawnManager in the scene.");
			}
			
			return s_Instance;
		}
	}

	/// <summary>
	/// Resetting at quit keeps a stale reference from outliving the scene's objects.
	/// </summary>
	void OnApplicationQuit ()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Each Transform is the prefab that one Spawn method hands to the pool, and it must be set
	/// before that method is called.
	/// </summary>
	public Transform AudioClipObj;
	public Transform RoomSelectionButton;
	public Transform PlayerInfo;
	public Transform DiceScoreItem;
	public Transform Chip;
	public Transform ChipMoney;
	public Transform LeaderboardItem;

	public Transform FriendRoomSelectionButton;

	public Transform btnEmoji;
	public Transform btnGift;
	public Transform btnAvaterAnimation;

	public Transform TournamentItem;
	public Transform DailyQuestItem;
	public Transform DailyLoginItem;
	public Transform AuctionItem;
	public Transform BidderItem;
	public Transform SellableItem;
	public Transform AvaterItem;

	public Transform RoomInfoItem;

	public Transform RewardItem;
	public Transform MyThingItem;
	public Transform ScratchCardItem;
	public Transform GenericAvater;
	public Transform StickerPage;

	public Transform btnPrivateChat;
	public Transform NoteItem;

	/// <summary>
	/// DamageText, IngameGiftItem, DiceScoreItem, RoomSelectionButton, AudioClipObj, Chip and
	/// ChipMoney are the prefabs spawned at a caller-given position; all others start at the
	/// origin.
	/// </summary>
	public Transform DamageText;

	public Transform IngameGiftItem;
	public Transform MyIngameGiftItem;
	public Transform MyTransferItem;
	public Transform MoreItem;

	void Awake ()
	{
	}

	// Use this for initialization
	void Start () {
	}

	public AvaterItem SpawnAvaterItem ()
	{
		// The pool is looked up by the name ObjectPool on every call, the same pool SoundManager
		// uses for its effect objects.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (AvaterItem, Vector3.zero, Quaternion.identity);
		// GetComponent returns null when the spawned object has no AvaterItem component, and that
		// null is handed straight back.
		return tran.GetComponent<AvaterItem> ();
	}

	public RoomInfoItem SpawnRoomInfoItem ()
	{
		// Spawns at the origin with no rotation; any placement or parenting is left to the caller.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (RoomInfoItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<RoomInfoItem> ();
	}

	public RewardItem SpawnRewardItem ()
	{
		// Same pattern as SpawnAvaterItem, using the RewardItem prefab and returning its
		// RewardItem component.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (RewardItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<RewardItem> ();
	}

	public MyThingItem SpawnMyThingItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (MyThingItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<MyThingItem> ();
	}

	public ScratchCardItem SpawnScratchCardItem ()
	{
		// Each call takes a new or pooled ScratchCardItem, and nothing here resets that object's
		// earlier state.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ScratchCardItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<ScratchCardItem> ();
	}

	public GenericAvater SpawnGenericAvater ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (GenericAvater, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<GenericAvater> ();
	}

	public StickerPage SpawnStickerPage ()
	{
		// Returns the StickerPage component of the spawned page object.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (StickerPage, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<StickerPage> ();
	}

	public DiceScoreItem SpawnDiceScoreItem (Vector3 pos)
	{
		// Unlike the parameterless spawns, this one places the item at pos.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (DiceScoreItem, pos, Quaternion.identity);
		return tran.GetComponent<DiceScoreItem> ();
	}

	public RoomSelectionButton SpawnRoomSelectionButton (Vector3 pos)
	{
		// Places the button at pos with no rotation.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (RoomSelectionButton, pos, Quaternion.identity);
		return tran.GetComponent<RoomSelectionButton> ();
	}

	public btnEmoji SpawnBtnEmoji ()
	{
		// The field and the component type share the name btnEmoji; inside this class the bare
		// name resolves to the field, while the return type and GetComponent argument name the
		// type.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (btnEmoji, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<btnEmoji> ();
	}

	public btnGift SpawnBtnGift ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (btnGift, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<btnGift> ();
	}

	public btnAvaterAnimation SpawnBtnAvaterAnimation ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (btnAvaterAnimation, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<btnAvaterAnimation> ();
	}

	public TournamentItem SpawnTournamentItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (TournamentItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<TournamentItem> ();
	}

	public DailyQuestItem SpawnDailyQuestItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (DailyQuestItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<DailyQuestItem> ();
	}

	public DailyLoginItem SpawnDailyLoginItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (DailyLoginItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<DailyLoginItem> ();
	}

	public AuctionItem SpawnAuctionItem ()
	{
		// Auction, bidder and sellable items are spawned at the origin, like the other list
		// entries.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (AuctionItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<AuctionItem> ();
	}

	public BidderItem SpawnBidderItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (BidderItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<BidderItem> ();
	}

	public SellableItem SpawnSellableItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (SellableItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<SellableItem> ();
	}

	public GameObject SpawnAudioClipObj (Vector3 pos)
	{
		// Returns the GameObject itself rather than a component, so the caller fetches any
		// AudioSource on it.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (AudioClipObj, pos, Quaternion.identity);
		return tran.gameObject;
	}

	public Chip SpawnChip (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (Chip, pos, Quaternion.identity);
		// Local scale is reset to 1 on every spawn, so an instance reused from the pool at scale
		// 0.5 comes back at full size.
		tran.localScale = new Vector3 (1f, 1f, 1f);
		return tran.GetComponent<Chip> ();
	}

	public ChipMoney SpawnChipMoney (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ChipMoney, pos, Quaternion.identity);
		// Same scale reset as SpawnChip, applied to the ChipMoney prefab.
		tran.localScale = new Vector3 (1f, 1f, 1f);
		return tran.GetComponent<ChipMoney> ();
	}

	public LeaderboardItem SpawnLeaderboardItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (LeaderboardItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<LeaderboardItem> ();
	}

	public FriendRoomSelectionButton SpawnFriendRoomSelectionButton ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (FriendRoomSelectionButton, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<FriendRoomSelectionButton> ();
	}

	public btnPrivateChat SpawnBtnPrivateChat ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (btnPrivateChat, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<btnPrivateChat> ();
	}

	public NoteItem SpawnNoteItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (NoteItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<NoteItem> ();
	}

	public DamageText SpawnDamageText (Vector3 worldPos)
	{
		// worldPos is used as the spawn position directly, with no conversion between screen and
		// world space.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (DamageText, worldPos, Quaternion.identity);
		return tran.GetComponent<DamageText> ();
	}

	public IngameGiftItem SpawnIngameGiftItem (Vector3 worldPos)
	{
		// Spawns the gift item at worldPos, as with SpawnDamageText.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (IngameGiftItem, worldPos, Quaternion.identity);
		return tran.GetComponent<IngameGiftItem> ();
	}

	public MyIngameGiftItem SpawnMyIngameGiftItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (MyIngameGiftItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<MyIngameGiftItem> ();
	}

	public MyTransferItem SpawnMyTransferItem ()
	{
		// Spawns the transfer list entry at the origin and returns its MyTransferItem component.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (MyTransferItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<MyTransferItem> ();
	}

	public MoreItem SpawnMoreItem ()
	{
		// Spawns the MoreItem entry at the origin, the last of the list-entry spawns.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (MoreItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<MoreItem> ();
	}
}
