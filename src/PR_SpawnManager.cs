using UnityEngine;
using AldaRex;

/// <summary>
/// Base of SpawnManager: spawns the shop, payment, gift, clan, chat, comment, game and news rows
/// from the pool named "ObjectPool", the same way SpawnManager spawns its own items.
/// </summary>
public class PR_SpawnManager : MonoBehaviour {

	/// <summary>
	/// Prefab templates set in the inspector; each must carry the component its Spawn method
	/// fetches.
	/// </summary>
	public Transform ShopItem;
	public Transform ShopItemLarge;
	public Transform ProviderItem;
	public Transform GiftItem;
	public Transform ClaimedGiftItem;
	public Transform ClanLogoButton;
	public Transform ChatPackItem;
	public Transform CommentItem;
	public Transform GameItem;
	public Transform NewsCategoryItem;
	/// <summary>
	/// Variants of the chat line; SpawnChatItemText picks one by index.
	/// </summary>
	public Transform[] ChatItemText;

	public ShopItem SpawnShopItem (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ShopItem, pos, Quaternion.identity);
		return tran.GetComponent<ShopItem> ();
	}

	public ShopItem SpawnShopItemLarge (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ShopItemLarge, pos, Quaternion.identity);
		return tran.GetComponent<ShopItem> ();
	}

	public ProviderItem SpawnProviderItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ProviderItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<ProviderItem> ();
	}

	public GiftItem SpawnGiftItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (GiftItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<GiftItem> ();
	}

	public ClaimedGiftItem SpawnClaimedGiftItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ClaimedGiftItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<ClaimedGiftItem> ();
	}

	public ClanLogoButton SpawnClanLogoButton ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ClanLogoButton, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<ClanLogoButton> ();
	}

	public ChatPackItem SpawnChatPackItem ()
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ChatPackItem, Vector3.zero, Quaternion.identity);
		return tran.GetComponent<ChatPackItem> ();
	}

	public CommentItem SpawnCommentItem (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (CommentItem, pos, Quaternion.identity);
		return tran.GetComponent<CommentItem> ();
	}

	public GameItem SpawnGameItem (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (GameItem, pos, Quaternion.identity);
		return tran.GetComponent<GameItem> ();
	}

	public NewsCategoryItem SpawnNewsCategoryItem (Vector3 pos)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (NewsCategoryItem, pos, Quaternion.identity);
		return tran.GetComponent<NewsCategoryItem> ();
	}

	/// <summary>
	/// index chooses the prefab in ChatItemText, so that array needs an entry at that index.
	/// </summary>
	public ChatItem_Text SpawnChatItemText (Vector3 pos, int index)
	{
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (ChatItemText[index], pos, Quaternion.identity);
		return tran.GetComponent<ChatItem_Text> ();
	}
}
