/*
 * Forty-five ranks in five tiers of nine, each tier counting down from 09 to 01; Max is 45, and
 * integer division by 9 gives the MainRankType tier, as Master05 is 22 and 22 / 9 is 2, Master.
 */
using UnityEngine;

public enum RankType {Beginner09, Beginner08, Beginner07, Beginner06, Beginner05, Beginner04, Beginner03, Beginner02, Beginner01, Intermediate09, Intermediate08, Intermediate07,Intermediate06, Intermediate05,Intermediate04,Intermediate03, Intermediate02, Intermediate01, 
                    Master09, Master08, Master07, Master06, Master05, Master04, Master03, Master02, Master01, Professional09, Professional08, Professional07,Professional06, Professional05,Professional04,Professional03, Professional02, Professional01,
                    ShowMaster09, ShowMaster08, ShowMaster07, ShowMaster06, ShowMaster05, ShowMaster04, ShowMaster03, ShowMaster02, ShowMaster01, Max }
