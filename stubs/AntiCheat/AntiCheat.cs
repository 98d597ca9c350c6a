// Small replacement of CodeStage Anti-Cheat Toolkit: ObscuredLong behaves as a plain long (implicit conversions
// both ways, ToString gives the number), and the detectors start without ever reporting anything.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredLong
	{
		readonly long value;

		ObscuredLong(long value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.value; }
		public override string ToString() { return value.ToString(); }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		public static void StartDetection(Action callback, float interval, byte maxFalsePositives, int coolDown) { }
	}

	public static class InjectionDetector
	{
		public static void StartDetection(Action callback) { }
	}

	public class ObscuredCheatingDetector
	{
		public static readonly ObscuredCheatingDetector Instance = new ObscuredCheatingDetector();

		public bool autoDispose;
		public bool keepAlive;

		public static void StartDetection(Action callback) { }
	}
}
