using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Credits, quitting, and what the game opens outside itself (pages, the launcher, pictures).</summary>
	public class LeavingTests
	{
		private static T Button<T>(string name, MonoBehaviour target, string method) where T : AutoSpriteControlBase
		{
			return OptionsTests.Control<T>(name, null, target, method);
		}

		[Fact]
		public void CreditsShowAndHideThenExitQuitsOpensTheQuitPageAndRunsTheLauncher()
		{
			World.Fresh();
			Credits credits = null;
			UIButton show = null, back = null, exit = null;
			Host.LoadScene(() =>
			{
				AudioMMManager audio = new GameObject("AudioMMManager").AddComponent<AudioMMManager>();
				audio.playAtStart = false;
				audio.showBoard = new GameObject("ShowBoard").AddComponent<AudioSource>();
				audio.showBoard.clip = new AudioClip("board", 1f);
				credits = new GameObject("Credits").AddComponent<Credits>();
				credits.view = new GameObject("CreditsBoard");
				show = Button<UIButton>("CreditsButton", credits, "ShowCredits");
				back = OptionsTests.Control<UIButton>("Back", credits.view, credits, "BackButtonClicked");
				exit = Button<UIButton>("Exit", new GameObject("Quit").AddComponent<ExitApplicationButtonScript>(), "OnClick");
				WebPageLauncher page = new GameObject("QuitPage").AddComponent<WebPageLauncher>();
				page.loadURLFromMisc = true;
				page.localFile = true;
				new GameObject("Launcher").AddComponent<ExeLauncher>();
			});
			Host.Step(0.02f);
			Assert.False(credits.view.active);

			EZHost.Click(show);
			Assert.True(credits.view.active);
			Assert.True(AudioMMManager.GetInstance().showBoard.isPlaying);
			EZHost.Click(back);
			Assert.False(credits.view.active);

			EZHost.Click(exit);
			Assert.True(Host.QuitRequested);
			Assert.Empty(Host.UrlsOpened);
			Host.Step(0.02f);
			string url = Assert.Single(Host.UrlsOpened);
			Assert.Equal("file://" + Application.dataPath + "/Misc/quit.html", url);
			Assert.True(File.Exists(url.Substring("file://".Length)));
			Assert.Empty(Host.Errors);
		}

		/// <summary>The launcher runs the program at Misc.xml's exePath when the game quits (here a script that leaves a
		/// mark), and skips a path where no file is, without error.</summary>
		[Fact]
		public void ExeLauncherRunsTheMiscPathOnQuitAndSkipsAMissingFile()
		{
			foreach (bool present in new[] { true, false })
			{
				using (DataFolder data = new DataFolder())
				{
					string mark = Path.Combine(data.Path, "Misc", "ran");
					string script = Path.Combine(data.Path, "Misc", "mark.sh");
					if (present)
					{
						File.WriteAllText(script, "#!/bin/sh\ntouch \"" + mark + "\"\n");
						File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
					}
					data.SetMisc("exePath", "Misc/mark.sh");
					World.Fresh();
					Host.LoadScene(() => new GameObject("Launcher").AddComponent<ExeLauncher>());
					Host.Step(0.02f);

					Application.Quit();
					Host.Step(0.02f);
					for (int i = 0; i < 100 && present && !File.Exists(mark); i++) Thread.Sleep(50);

					Assert.Equal(present, File.Exists(mark));
					Assert.Empty(Host.Errors);
				}
			}
		}

		/// <summary>The logo button loads its two faces from Misc.xml's paths, sets itself out from the picture's size,
		/// swaps faces on hover and on a click has its target open a page (http:// added to a bare address; a
		/// launcher not meant for quitting opens nothing then). Without its picture the button removes itself.</summary>
		[Fact]
		public void LogoButtonLoadsItsFacesHoversAndOpensThePageAndGoesWithoutItsPicture()
		{
			World.Fresh();
			ExternalImageButton logo = null;
			Host.LoadScene(() =>
			{
				WebPageLauncher page = new GameObject("Page").AddComponent<WebPageLauncher>();
				page.URL = "example.org/game";
				page.launchOnQuit = false;
				logo = new GameObject("Logo").AddComponent<ExternalImageButton>();
				logo.normal = new GameObject("Normal").AddComponent<MeshRenderer>();
				logo.hovered = new GameObject("Hovered").AddComponent<MeshRenderer>();
				logo.clickTarget = page.gameObject;
				logo.clickMethodName = "LaunchWebPage";
			});
			World.Run(0.1f);
			Assert.Equal(4, logo.normal.material.mainTexture.width);
			Assert.NotNull(logo.hovered.material.mainTexture);
			Assert.True(logo.normal.enabled && !logo.hovered.enabled);
			Assert.Equal(new Vector3(2f, 2f, 0f), logo.transform.position);
			Assert.Equal(new Vector3(-4f, -4f, 0.1f), logo.transform.localScale);

			Host.MouseEnter(logo.gameObject);
			Assert.True(logo.hovered.enabled && !logo.normal.enabled);
			Host.MouseExit(logo.gameObject);
			Host.Click(logo.gameObject);
			Application.Quit();
			Host.Step(0.02f);
			Assert.Equal(new[] { "http://example.org/game" }, Host.UrlsOpened);
			Assert.Empty(Host.Errors);

			using (DataFolder data = new DataFolder())
			{
				File.Delete(Path.Combine(data.Path, "Misc", "logo_normal.png"));
				World.Fresh();
				Host.LoadScene(() =>
				{
					logo = new GameObject("Logo").AddComponent<ExternalImageButton>();
					logo.normal = new GameObject("Normal").AddComponent<MeshRenderer>();
					logo.hovered = new GameObject("Hovered").AddComponent<MeshRenderer>();
				});
				World.Run(0.1f);
				Assert.True(logo == null);
				Assert.Empty(Host.Errors);
			}
		}

		/// <summary>An external picture is put on its renderer when enabled; a file of another kind is left alone.</summary>
		[Fact]
		public void ExternalImageShowsPngOrJpgFromDataOnly()
		{
			World.Fresh();
			ExternalImage png = null, other = null;
			Host.LoadScene(() =>
			{
				png = new GameObject("Picture").AddComponent<ExternalImage>();
				png.directory = "splash";
				png.imageName = "splash1.png";
				other = new GameObject("Page").AddComponent<ExternalImage>();
				other.directory = "Misc";
				other.imageName = "quit.html";
			});
			World.Run(0.1f);
			Assert.Equal(4, png.renderer.material.mainTexture.width);
			Assert.Null(other.renderer.material.mainTexture);
			Assert.Empty(Host.Errors);
		}

		/// <summary>With checkForQuitFile on and the quit file missing, the corrupted board shows and its button quits;
		/// with the file there, or the check off, the game goes on to the menu instead.</summary>
		[Fact]
		public void QuitFileCheckShowsTheCorruptedBoardOnlyWhenCheckedAndMissing()
		{
			foreach (string check in new[] { "true", "false" })
			{
				foreach (bool present in new[] { false, true })
				{
					using (DataFolder data = new DataFolder())
					{
						data.SetMisc("checkForQuitFile", check);
						if (present) File.WriteAllText(Path.Combine(data.Path, "Misc", "quit.flag"), "");
						World.Fresh();
						Corrupted corrupted = null;
						Host.LoadScene(() =>
						{
							corrupted = new GameObject("Corrupted").AddComponent<Corrupted>();
							corrupted.view = new GameObject("CorruptedBoard");
							corrupted.view.active = false;
							new GameObject("QuitButton").AddComponent<CorruptedButton>().transform.parent = corrupted.view.transform;
							GameObject menu = new GameObject("ToMenu");
							menu.AddComponent<LoadSceneAction>().sceneName = "MainMenu";
							FileExistsCheck fileCheck = new GameObject("Check").AddComponent<FileExistsCheck>();
							fileCheck.filePathKey = "quitFile";
							fileCheck.targetNotExists = corrupted.gameObject;
							fileCheck.methodNameNotExists = "ShowCorrupted";
							fileCheck.targetExists = menu;
							fileCheck.methodNameExists = "TriggerOnManually";
						});
						Host.Step(0.02f);

						bool broken = check == "true" && !present;
						Assert.Equal(broken, corrupted.view.active);
						Assert.Equal(!broken, Host.LevelsRequested.Contains("MainMenu"));
						if (broken)
						{
							Host.Click(corrupted.view.transform.GetChild(0).gameObject);
							Assert.True(Host.QuitRequested);
						}
						Assert.Empty(Host.Errors);
					}
				}
			}
		}

		/// <summary>DateLock asks to quit when today is before its first date or after its last, not within them (both
		/// ends included). The dates are the test's own inspector values around today.</summary>
		[Fact]
		public void DateLockQuitsOutsideItsDatesOnly()
		{
			DateTime today = DateTime.Now.Date;
			DateTime[][] ranges =
			{
				new[] { today.AddDays(-1), today.AddDays(1) },
				new[] { today, today },
				new[] { today.AddYears(-1), today.AddDays(-1) },
				new[] { today.AddDays(1), today.AddYears(1) },
				new[] { today.AddMonths(1), today.AddMonths(2) },
			};
			bool[] quits = { false, false, true, true, true };
			for (int i = 0; i < ranges.Length; i++)
			{
				World.Fresh();
				Host.LoadScene(() =>
				{
					DateLock dateLock = new GameObject("DateLock").AddComponent<DateLock>();
					dateLock.firstDay = ranges[i][0].Day;
					dateLock.firstMonth = ranges[i][0].Month;
					dateLock.firstYear = ranges[i][0].Year;
					dateLock.lastDay = ranges[i][1].Day;
					dateLock.lastMonth = ranges[i][1].Month;
					dateLock.lastYear = ranges[i][1].Year;
				});
				Host.Step(0.02f);
				Assert.Equal(quits[i], Host.QuitRequested);
			}
		}
	}
}
