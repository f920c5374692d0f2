/*
 * Checks small helpers by calling them directly: SignalBank's register, set and consume rules,
 * Timer measured against time advanced with EngineHost.Step, the easing functions in Tween, label
 * checks in FpEnumAdapter, and parsing in FpConvert.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	enum Signal { Swipe, Tap, Combo }

	[Fact]
	public void SignalBankConsumesAllOrNothing()
	{
		SignalBank<Signal> bank = new SignalBank<Signal>();
		// Setting a signal that was never registered returns false.
		Assert.False(bank.SetSignal(Signal.Swipe));
		bank.RegisterSignal(Signal.Swipe);
		bank.RegisterSignal(Signal.Tap);
		Assert.True(bank.SetSignal(Signal.Swipe));
		// Registering Swipe again does not clear it, since CheckSignal still sees it set.
		bank.RegisterSignal(Signal.Swipe);

		// Consuming several signals fails if any of them is unset, and then leaves the set ones as
		// they are. When all are set, it clears every one.
		Assert.False(bank.ConsumeSignal(Signal.Swipe, Signal.Tap));
		Assert.True(bank.CheckSignal(Signal.Swipe));
		bank.SetSignal(Signal.Tap);
		Assert.True(bank.ConsumeSignal(Signal.Swipe, Signal.Tap));
		Assert.False(bank.CheckSignal(Signal.Swipe) || bank.CheckSignal(Signal.Tap));

		bank.UnregisterAllSignals();
		Assert.False(bank.SetSignal(Signal.Tap));
	}

	[Fact]
	public void TimerPausesRestartsFiresOnceAndCoolsDown()
	{
		EngineHost.Reset();
		// The clock is moved past zero before the timer starts.
		EngineHost.Step(1.0f);
		Timer timer = new Timer();
		timer.start();
		EngineHost.Step(2.0f);
		// pause returns the 2 s run so far. The next 5 s are not counted, and after start resumes
		// it, 2 + 3 = 5 s have passed.
		Assert.Equal(2.0f, timer.pause(), 3);
		EngineHost.Step(5.0f);
		timer.start();
		EngineHost.Step(3.0f);
		Assert.Equal(5.0f, timer.elapsedTime, 3);
		Assert.Equal(0.0f, timer.restart(), 3);

		Timer once = new Timer();
		// once(1.5) is true exactly once, on the first call at least 1.5 s after the timer began
		// (here at 2 s), and false after that.
		Assert.False(once.once(1.5f));
		EngineHost.Step(1.0f);
		Assert.False(once.once(1.5f));
		EngineHost.Step(1.0f);
		Assert.True(once.once(1.5f));
		EngineHost.Step(1.0f);
		Assert.False(once.once(1.5f));

		Timer cooldown = new Timer();
		// cooldown(true, 2) starts the timer. The first call made 2 s or more later returns true
		// (here at 2.5 s) and stops the timer.
		Assert.False(cooldown.cooldown(true, 2.0f));
		EngineHost.Step(1.0f);
		Assert.False(cooldown.cooldown(false, 2.0f));
		EngineHost.Step(1.5f);
		Assert.True(cooldown.cooldown(false, 2.0f));
		Assert.False(cooldown.isRunning());
	}

	[Fact]
	public void TweenCurvesAtTheirEndsAndMiddle()
	{
		Func<float, float>[] curves = { Tween.linear, Tween.inSin, Tween.outSin, Tween.inOutSin, Tween.inCirc, Tween.outCirc,
			Tween.inOutCirc, Tween.rebound, Tween.inBack, Tween.outBack, Tween.inOutBack, x => Tween.inOutPow(x, 3) };
		// Every listed curve clamps its input, so −1 gives 0 and 2 gives 1. The exponential curves
		// are checked on their own because they do not start at exactly 0.
		foreach (Func<float, float> curve in curves)
		{
			Assert.Equal(0.0f, curve(-1.0f), 5);
			Assert.Equal(0.0f, curve(0.0f), 5);
			Assert.Equal(1.0f, curve(1.0f), 5);
			Assert.Equal(1.0f, curve(2.0f), 5);
		}
		Assert.Equal(0.5f, Tween.inOutSin(0.5f), 5);
		// inPow(0.5, 2) = 0.5² = 0.25. outPow(0.5, n) = 1 − 0.5ⁿ, so 0.75 for 2 and 0.875 for 3.
		// inOutPow(0.75, 2) mirrors the second half: 1 − 2 × 0.25² = 0.875.
		Assert.Equal(0.25f, Tween.inPow(0.5f, 2), 5);
		Assert.Equal(0.75f, Tween.outPow(0.5f, 2), 5);
		Assert.Equal(0.875f, Tween.outPow(0.5f, 3), 5);
		Assert.Equal(0.875f, Tween.inOutPow(0.75f, 2), 5);
		// rebound reaches 1 at 4/11 and bounces back to 0.75 at 6/11. inBack goes below zero
		// before it rises.
		Assert.Equal(1.0f, Tween.rebound(4 / 11.0f), 5);
		Assert.Equal(0.75f, Tween.rebound(6 / 11.0f), 5);
		Assert.True(Tween.inBack(0.42f) < -0.09f);
		// inExp starts at 2⁻¹⁰ instead of 0, and outExp stops at 1 − 2⁻¹⁰.
		Assert.Equal(Mathf.Pow(2, -10), Tween.inExp(0.0f), 6);
		Assert.Equal(1.0f - Mathf.Pow(2, -10), Tween.outExp(1.0f), 6);
		Assert.Equal(0.5f, Tween.inOutExp(0.5f), 5);
		// impulse(x, 4) peaks at 1 when x = 1/4. expPulse is 1 at x = 0.
		Assert.Equal(1.0f, Tween.impulse(0.25f, 4), 5);
		Assert.Equal(1.0f, Tween.expPulse(0.0f, 0.008f, 4), 5);
	}

	enum Nation { Red, Blue, Green }

	class NationAdapter : FpEnumAdapter<Nation>
	{
		public static void Init(bool complete, string greenLabel)
		{
			// The labels are added in the order Red, Green, Blue, and Blue is added only when
			// complete is true.
			Initialize(() =>
			{
				AddEnumLabel(Nation.Red, "Red");
				AddEnumLabel(Nation.Green, greenLabel);
				if (complete)
					AddEnumLabel(Nation.Blue, "Blue");
			});
		}
	}

	[Fact]
	public void FpEnumAdapterValidatesLabels()
	{
		// Initialize checks the labels: a symbol with no label throws and names it, and a label
		// that differs from the symbol's name throws and quotes it.
		Exception missing = Assert.Throws<Exception>(() => NationAdapter.Init(false, "Green"));
		Assert.Contains("Missing enum symbol: Blue", missing.Message);
		Exception wrong = Assert.Throws<Exception>(() => NationAdapter.Init(true, "Verde"));
		Assert.Contains("Incorrect string (\"Verde\") for symbol Green", wrong.Message);

		// After one successful Init, later Init calls with bad labels throw nothing, and the first
		// set of labels stays in use.
		NationAdapter.Init(true, "Green");
		NationAdapter.Init(false, "Verde");
		Assert.Equal(Nation.Blue, NationAdapter.Parse("Blue"));
		Assert.False(NationAdapter.IsDefined("Yellow"));
		// GetValues follows the enum's order, not the order the labels were added.
		Assert.Equal(new[] { Nation.Red, Nation.Blue, Nation.Green }, NationAdapter.GetValues());
		Assert.Equal(3, NationAdapter.Length);
	}

	[Fact]
	public void FpConvertParsesBooleansAndFloats()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		try
		{
			// The invariant culture fixes the decimal separator for "1.5". The caller's culture is
			// put back in finally, even when an assert fails.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			// ToBoolean ignores case but does not accept "1".
			Assert.True(FpConvert.ToBoolean("TRUE"));
			Assert.False(FpConvert.ToBoolean("false"));
			Assert.Throws<FormatException>(() => FpConvert.ToBoolean("1"));
			Assert.Equal(1.5f, FpConvert.ToSingle("1.5"));
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
