/// <summary>
/// Clan logo identifiers: twenty-six lettered icons a to z, then ten pack01 icons, so Max equals
/// 36, the number of logo values before it, and fits as a loop bound or array size.
/// </summary>
public enum ClanLogoType
{
	icon_clan_a, icon_clan_b, icon_clan_c, icon_clan_d, icon_clan_e, icon_clan_f, icon_clan_g, icon_clan_h, icon_clan_i, icon_clan_j, 
	icon_clan_k, icon_clan_l, icon_clan_m, icon_clan_n, icon_clan_o, icon_clan_p, icon_clan_q, icon_clan_r, icon_clan_s, icon_clan_t,
	icon_clan_u, icon_clan_v, icon_clan_w, icon_clan_x, icon_clan_y, icon_clan_z,
	icon_clan_pack01_01, icon_clan_pack01_02, icon_clan_pack01_03, icon_clan_pack01_04, icon_clan_pack01_05, icon_clan_pack01_06, icon_clan_pack01_07, icon_clan_pack01_08, icon_clan_pack01_09, icon_clan_pack01_10, 
	Max
}
