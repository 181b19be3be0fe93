/*
 * Checks that the script's Save button writes each scene object's name, ID and position to
 * SaveData.xml, and that Load reads the list back. InTempData resets the world and points the data
 * path at a fresh temporary folder. It then builds a scene with a crate and the script's object,
 * steps one frame, runs the test body, and finally restores the path and deletes the folder. The
 * tests read and rewrite the file with the shared serializer, and Loaded reads the script's
 * private _GameItems field by reflection to see what Load kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The debug position save, its Save and Load buttons writing and reading SaveData.xml
	/// in the data folder (a temporary one here).</summary>
	public class SaveLoadXmlTests
	{
		/// <summary>
		/// One serializer for the saved list type does both reading and rewriting, so the edited
		/// file keeps the shape Save wrote.
		/// </summary>
		private static readonly XmlSerializer Xml = new XmlSerializer(typeof(List<SaveStructure.GameItems>));

		/// <summary>Runs the test with Application.dataPath pointing at a new empty folder, and the script's object
		/// (with a crate at (1, 2, 3)) started.</summary>
		private static void InTempData(Action<SaveLoadXML, string> test)
		{
			World.Fresh();
			// Kept so the finally block can restore the real data path even when the test throws.
			string shipped = Host.DataPath;
			// The GUID in "N" form gives each run its own folder, so runs never share a
			// SaveData.xml.
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-xml-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Host.DataPath = folder;
			try
			{
				SaveLoadXML script = null;
				Host.LoadScene(delegate
				{
					new GameObject("Crate").transform.position = new Vector3(1, 2, 3);
					script = new GameObject("Debug").AddComponent<SaveLoadXML>();
				});
				// One 0.02 s step lets the new objects start before anything is clicked.
				Host.Step(0.02f);
				test(script, Path.Combine(folder, "SaveData.xml"));
			}
			finally
			{
				Host.DataPath = shipped;
				Directory.Delete(folder, true);
			}
		}

		private static void Click(string button)
		{
			// Presses the button, then steps a frame so its handler has run before the asserts.
			Host.ClickGuiButton(button);
			Host.Step(0.02f);
		}

		private static List<SaveStructure.GameItems> ReadFile(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				return (List<SaveStructure.GameItems>)Xml.Deserialize(stream);
			}
		}

		private static List<SaveStructure.GameItems> Loaded(SaveLoadXML script)
		{
			// If the field is renamed, GetField returns null and GetValue throws a
			// NullReferenceException.
			return (List<SaveStructure.GameItems>)typeof(SaveLoadXML).GetField("_GameItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
		}

		[Fact]
		public void SaveWritesEveryObjectsPositionAndLoadReadsTheItemsBack()
		{
			InTempData(delegate(SaveLoadXML script, string file)
			{
				Click("Save");

				List<SaveStructure.GameItems> saved = ReadFile(file);
				// The order follows the order the objects were created in the scene.
				Assert.Equal(new[] { "Crate", "Debug" }, saved.ConvertAll(i => i.Name));
				SaveStructure.GameItems crate = saved[0];
				Assert.Equal(new Vector3(1, 2, 3), new Vector3(crate.posx, crate.posy, crate.posz));
				// The ID is the object's name, an underscore, then its instance ID.
				Assert.Equal("Crate_" + GameObject.Find("Crate").GetInstanceID(), crate.ID);

				// Moves the crate to x = 7 and drops the Debug entry, so passing asserts prove
				// Load read the file rather than reusing what Save built.
				crate.posx = 7;
				saved.RemoveAt(1);
				using (FileStream stream = File.Create(file))
				{
					Xml.Serialize(stream, saved);
				}
				Click("Load");

				SaveStructure.GameItems loaded = Assert.Single(Loaded(script));
				Assert.Equal(crate.ID, loaded.ID);
				Assert.Equal(7f, loaded.posx);
				// Load only fills the list; the crate itself is not moved.
				Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Crate").transform.position);
				Assert.Empty(Host.Errors);
			});
		}

		[Fact]
		public void ASecondSaveReplacesTheFileAndLoadWithoutAFileOrFromABrokenOneKeepsWhatItHad()
		{
			InTempData(delegate(SaveLoadXML script, string file)
			{
				// With no file yet, Load leaves the list empty and logs nothing.
				Click("Load");
				Assert.Empty(Loaded(script));
				Assert.Empty(Host.Errors);

				Click("Save");
				GameObject.Find("Crate").transform.position = new Vector3(-4, 0, 5);
				new GameObject("Lamp");
				Click("Save");
				List<SaveStructure.GameItems> saved = ReadFile(file);
				// Crate, Debug and Lamp make three entries; had the second Save appended, there
				// would be five.
				Assert.Equal(3, saved.Count);
				Assert.Equal(-4f, saved[0].posx);

				// This truncated XML makes XmlSerializer throw an InvalidOperationException. The
				// field keeps its three items and exactly one error is logged.
				File.WriteAllText(file, "<ArrayOfGameItems><GameItems>");
				Click("Load");
				Assert.Equal(3, Loaded(script).Count);
				Assert.Contains("InvalidOperationException", Assert.Single(Host.Errors));
			});
		}
	}
}
