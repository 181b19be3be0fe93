using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Localized texts (Languages, LocalizedString) and the game's settings file (MiscLoader).</summary>
	public class TextsTests
	{
		/// <summary>A label as the scenes hold it: a LocalizedString with its SpriteText (or TextMesh) below it.</summary>
		private static GameObject Label(string key, bool textMesh = false)
		{
			GameObject label = new GameObject("Label " + key);
			label.AddComponent<LocalizedString>().key = key;
			GameObject text = new GameObject("Text");
			text.transform.parent = label.transform;
			if (textMesh) text.AddComponent<TextMesh>();
			else
			{
				text.AddComponent<MeshRenderer>();
				text.AddComponent<SpriteText>();
			}
			return text;
		}

		/// <summary>The label's text, then its character size, character spacing and line spacing.</summary>
		private static void Shows(GameObject text, string value, float size, float spacing, float lineSpacing)
		{
			SpriteText label = text.GetComponent<SpriteText>();
			Assert.Equal(value, label.Text);
			Assert.Equal(new[] { size, spacing, lineSpacing }, new[] { label.characterSize, label.CharacterSpacing, label.lineSpacing });
		}

		[Fact]
		public void LocalizedKeyFromTheShippedFileReachesItsSpriteTextWithTheGlobalFactors()
		{
			World.Fresh();
			GameObject text = null;
			Host.LoadScene(() => text = Label("notEnoughMoney"));
			Host.Step(0.02f);

			Shows(text, "Not enough money!", 1f, 1f, 1.1f);
			Assert.Empty(Host.Errors);
		}

		/// <summary>An item's own size and spacing are multiplied by the _Global factors and its offsets added; a hidden
		/// item hides its renderer; a missing key gives the fallback text and leaves the label's setting-out alone, on a
		/// SpriteText and on a TextMesh. The file is one the game's own XMLSerializer wrote.</summary>
		[Fact]
		public void ItemPropertiesGlobalFactorsHiddenItemsAndMissingKeys()
		{
			using (DataFolder data = new DataFolder())
			{
				World.Fresh();
				LanguageDataPool pool = new LanguageDataPool();
				LanguageDataPool.Item global = new LanguageDataPool.Item("_Global", "");
				global.fontSize = 2f;
				global.characterSpacing = 3f;
				global.lineSpacing = 0.5f;
				LanguageDataPool.Item title = new LanguageDataPool.Item("title", "Title");
				title.fontSize = 4f;
				title.xOffset = 1f;
				title.yOffset = 2f;
				LanguageDataPool.Item secret = new LanguageDataPool.Item("secret", "Secret");
				secret.hidden = true;
				pool.items = new[] { global, title, secret };
				new XMLSerializer(data.Path + "/Localization", "Languages.xml").CreateXML(pool);

				GameObject titleText = null, secretText = null, missingText = null, missingMesh = null;
				Host.LoadScene(() =>
				{
					titleText = Label("title");
					secretText = Label("secret");
					missingText = Label("nope");
					missingMesh = Label("nope", true);
				});
				Host.Step(0.02f);

				Shows(titleText, "Title", 8f, 3f, 0.55f);
				Assert.Equal(new Vector3(1f, 2f, 0f), titleText.transform.localPosition);
				Assert.True(titleText.GetComponent<MeshRenderer>().enabled);

				Assert.False(secretText.GetComponent<MeshRenderer>().enabled);

				Shows(missingText, "Localization not found.", 1f, 1f, 1.1f);
				Assert.Equal("Localization not found.", missingMesh.GetComponent<TextMesh>().text);
				Assert.Empty(Host.Errors);
			}
		}

		/// <summary>Unlike Languages, MiscLoader logs an unknown key as an error and gives null.</summary>
		[Fact]
		public void MiscLoaderLogsAnUnknownKeyAndGivesNull()
		{
			World.Fresh();
			Assert.Null(MiscLoader.Instance.GetLocalizedValue("noSuchKey"));
			Assert.Contains("noSuchKey", Assert.Single(Host.Errors));
		}
	}

	/// <summary>A copy of the shipped Data/ folder that Application.dataPath points at until disposed, for tests
	/// that need other files or other Misc.xml values.</summary>
	internal sealed class DataFolder : IDisposable
	{
		private readonly string shipped = Host.DataPath;
		public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-data-" + Guid.NewGuid().ToString("N"));

		public DataFolder()
		{
			foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
			{
				string copy = System.IO.Path.Combine(Path, System.IO.Path.GetRelativePath(shipped, file));
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			Host.DataPath = Path;
		}

		/// <summary>Sets a value of Misc.xml, written back with the game's own serializer.</summary>
		public void SetMisc(string key, string value)
		{
			XMLSerializer xml = new XMLSerializer(Path + "/Misc", "Misc.xml");
			LanguageDataPool pool = xml.LoadXML();
			pool.GetLocalizedItem(key).value = value;
			xml.CreateXML(pool);
		}

		public void Dispose()
		{
			Host.DataPath = shipped;
			Directory.Delete(Path, true);
		}
	}
}
