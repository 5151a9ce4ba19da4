/*
 * Shared enums for screen aspect ratios, leaderboards and achievements, with explicit integer
 * values so members map to fixed numbers.
 */
using UnityEngine;

public enum ScreenRatio { Ratio43 = 0, Ratio32 = 1, Ratio1610 = 2, Ratio169 = 3, RatioUnset = 4 }
public enum LeaderboardID {empty_id = 0}
/// <summary>
/// LAST_ACHIEV equals the number of achievements listed before it, so it can serve as their count.
/// </summary>
public enum AchievID { NewFace = 0, ForceOfWill = 1, SkilledTeam = 2, BlackHorse = 3, TWILIGHT = 4, FootballLegent = 5, FirstBonusBall = 6, ThreeBalls = 7, UnusualPrecission = 8, WondrousPrecission = 9, SoccerSniper = 10, FirstBonusClock = 11, ThreeClocks = 12, QuickBoy = 13, GoodReflex = 14, PerfestReflex = 15, QuickAsWind = 16, QuickAsHurricane = 17, DominatorOfClock = 18, ImNew = 19, SoccerBeginner = 20, SoccerTrainee = 21, SoccerExpert = 22, GoodManager = 23, SmartManager = 24, PerfectManager = 25, FacesCollector = 26, OutfitCollector = 27, LAST_ACHIEV = 28 }
