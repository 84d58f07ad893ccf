/*
 * Plays one scripted session and prints what the UI shows. Text reads labels by object name,
 * LevelManager picks the level, and Hands clicks, taps and holds buttons, with Hands.Run between
 * steps. Names are looked up in whichever scene is loaded at that moment, so each step only finds
 * its objects while that scene is current. Race loops until the pause menu reports the race over.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the menu, then Level 1 from the tutorial to the win screen, and back in the
/// menu an engine upgrade, printing what the screens show.
/// </summary>
public static class Program
{
	public static void Main() {
		Hands.StartGame();
		Hands.Run(0.5f);
		Console.WriteLine("== Menu: " + Text("Best Score") + ", bonus bucks " + Text("Global Bonus Bucks"));
		LevelManager.SelectNextLevel(1, Hands.Find("Level 1 Screen"));
		Console.WriteLine("Next level: selected level " + PlayerPrefs.GetInt("selectedLevel"));
		LevelManager.SelectNextLevel(2, Hands.Find("Level 2 Screen"));
		Console.WriteLine("Next level: selected level " + PlayerPrefs.GetInt("selectedLevel") + " (wrapped)");
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);

		Console.WriteLine("== " + Application.loadedLevelName);
		Hands.Run(0.1f);
		Console.WriteLine("Popup: " + Text("Tutorial Title"));
		Hands.Click(Hands.Find("Close Button"));
		PrintScreen();
		Hands.Click(Hands.Find("Right Button"));
		Race();
		Hands.Run(6f);
		PrintScreen();
		Hands.Click(Hands.Find("Middle Button"));
		Hands.Run(0.2f);

		Console.WriteLine("== " + Application.loadedLevelName + ": " + Text("Best Score") + ", bonus bucks " + Text("Global Bonus Bucks"));
		// Scenes.Menu builds the upgrade screen inactive, so it is switched on before its handlers
		// are sent.
		Hands.Find("Upgrade Screen").SetActive(true);
		GameObject upgrade = Hands.Find("Upgrade Screen");
		upgrade.SendMessage("OnClickEngine");
		upgrade.SendMessage("OnClickConfirm");
		// The slider value is printed times 10, so a value of 0.5 reads as 5/10.
		Console.WriteLine("Engine upgrade confirmed: engine " + Hands.Find("Engine").GetComponent<UISlider>().sliderValue * 10 + "/10, bonus bucks " + ACPrefsManager.GetBonusBucks());
		Hands.Click(Hands.Find("Back Button"));
		Hands.Run(0.2f);
	}

	// Three laps: the HUD every second, an attack, tricks, and nitro once it is picked up.
	static void Race() {
		GameObject input = GameObject.Find("Input");
		pauseMenu menu = GameObject.Find("LevelControl").GetComponent<pauseMenu>();
		float time = 0f, nextPrint = 0f;
		// The 300-second cap ends the loop even if displayRaceOver is never set.
		while( !menu.displayRaceOver && time < 300f ) {
			if( time >= nextPrint ) {
				// One HUD line per whole second: a pass at 3.4 s prints and moves the next print
				// to 4 s.
				nextPrint = Mathf.Floor(time) + 1f;
				Console.WriteLine(string.Format("{0,3:F0}s  {1} | timer {2} | {3} | lives {4} | health {5:F2} | {6}", time, Text("Score"), Text("Timer"),
					Text("Position"), Text("Lives"), Hands.Find("Health Bar").GetComponent<UISlider>().sliderValue, Text("Bonus")));
			}
			ACInputButton nitro = Hands.Find("Nitro Button").GetComponent<ACInputButton>();
			if( nitro.gameObject.activeInHierarchy ) {
				Console.WriteLine("Nitro!");
				Hands.Tap(nitro);
			}
			else if( (int)time % 20 == 8 && time % 1f < Hands.FrameTime ) {
				Console.WriteLine("Attack!");
				Hands.Tap(Hands.Find("Attack").GetComponent<ACInputButton>());
			}
			else if( (int)time % 20 == 12 && time % 1f < Hands.FrameTime ) {
				Console.WriteLine("Trick!");
				// The trick is held through a 3-second run inside this pass, so no HUD lines print
				// for those seconds and time then jumps ahead.
				Hands.Hold(Hands.Find("Trick").GetComponent<ACInputButton>(), true);
				Hands.Run(3f);
				Hands.Hold(Hands.Find("Trick").GetComponent<ACInputButton>(), false);
			}
			Hands.Frame();
			time = Time.time;
		}
	}

	static void PrintScreen() {
		GameObject panel = Hands.Find("Pause Panel");
		string buttons = string.Join(" | ", panel.GetComponentsInChildren<PauseMenuButton>().Select(b => b.label.text));
		Console.WriteLine("Screen: " + Text("Pause Title") + " " + Text("Pause Figures") + " [" + buttons + "]");
	}

	static string Text(string name) {
		// Line breaks are flattened so each printed entry stays on one line.
		return Hands.Find(name).GetComponent<UILabel>().text.Replace("\n", " ");
	}
}
