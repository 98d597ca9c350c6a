/*
 * Twenty-one gift item kinds, from AluminumBottle at 0 through Tshirt at 20.
 */
using UnityEngine;

public enum PR_GiftType
{
    AluminumBottle, BabyBibs, Badge, Cap, Clock, Coaster, Croptop, Crystal, GlassPhotoFrame, JizzsawPuzzle, Keyrings, KidsBottle, KidsTshirt, MousePad, Mug, PhoneCover, Pillow, Plate, Towel,TravelMug, Tshirt
}
