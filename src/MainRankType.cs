/*
 * Five main rank tiers from Beginner at 0 to ShowMaster at 4; Max equals 5.
 */
using UnityEngine;

public enum MainRankType {Beginner, Intermediate, Master, Professional, ShowMaster, Max}
