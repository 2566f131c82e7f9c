/*
 * Checks Length parsing, conversion and formatting, the float, Color and DateTime extension
 * helpers, and XML saving and loading of objects and of XmlProperty key-value stores, both through
 * files and through strings. Each test resets Host and silences Debug first. The XML test writes
 * under TempDir and also writes one file in the current folder, which it deletes afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Shared;

// J27 Length, J28 extension helpers, J29 XML save/load.
public class UtilityTests
{
	public UtilityTests() { Host.Reset(); Debug.quiet = true; }

	[Fact]
	public void Length_parses_converts_and_formats_in_both_systems()
	{
		Length cm = new Length("5cm");
		Assert.Equal(Length.Unit_Type.Centimeter, cm.unit);
		Assert.Equal(5f, cm.value, 3);
		Assert.Equal(0.05f, cm.ToM(), 4);
		Assert.Equal(5f, new Length("5mm").ToMm(), 3);
		Assert.Equal(5000f, new Length("5 kilometers").ToM(), 1);
		Assert.Equal(0.2f, new Length("2 decimeters").ToM(), 4);
		Assert.Equal(1500f, new Length("1.5m").ToMm(), 2);

		// Feet and inches in one string: 6 feet and 2 inches are 6*12+2 = 74 inches.
		Length feet = new Length("6'2\"");
		Assert.Equal(Length.Unit_Type.Foot, feet.unit);
		Assert.Equal(74f, feet.ToInch(), 1);
		Assert.Equal("6'2\"", Length.Foot.ToString("6'2\""));
		Assert.Equal("1.50m", Length.M.ToString(new Length(1.5f)));
		Assert.Equal(1609344f, new Length(1f, Length.Unit_Type.Mile).ToMm());
	}

	[Fact]
	public void Float_helpers_round_snap_and_clamp()
	{
		// Rounds to the nearest multiple of 5. 7.3 goes to 5, and -2.5 goes to 0.
		Assert.Equal(5f, 7.3f.Round(5f));
		Assert.Equal(0f, (-2.5f).Round(5f));
		// A value within 0.5 of a multiple of 10 snaps to it, so 9.8 and 10.3 become 10. Values 3
		// and 12 are further away and stay unchanged.
		Assert.Equal(10f, 9.8f.Snap(10f, 0.5f));
		Assert.Equal(10f, 10.3f.Snap(10f, 0.5f));
		Assert.Equal(3f, 3f.Snap(10f, 0.5f));
		Assert.Equal(12f, 12f.Snap(10f, 0.5f));
		// A snap logs no error.
		Application.LogCallback log = (c, s, t) => Assert.NotEqual(LogType.Error, t);
		Application.logMessageReceived += log;
		try { Assert.Equal(10f, 9.9f.Snap(10f, 0.5f)); }
		finally { Application.logMessageReceived -= log; }
		Assert.Equal(1f, 4f.Clamp(0f, 1f));
		Assert.Equal(0.25f, 3f.GetLerpIndex(2f, 6f));
	}

	[Fact]
	public void Color_hex_round_trip()
	{
		Color c = new Color(1f, 0.5019608f, 0f, 1f);
		string hex = c.ToHex();
		Color back = Color.black.FromHex("#" + hex);
		Assert.Equal(c.r, back.r, 2);
		Assert.Equal(c.g, back.g, 2);
		Assert.Equal(c.b, back.b, 2);
		// Eight digits set the alpha too.
		Assert.Equal(0.5f, Color.black.FromHex("FF000080").a, 2);
		// A two-digit string leaves the result at black.
		Assert.Equal(Color.black, Color.black.FromHex("12"));
	}

	[Fact]
	public void DateTime_rounds_to_intervals()
	{
		DateTime t = new DateTime(2020, 1, 1, 10, 7, 40);
		// From 10:07:40, flooring to 5 minutes gives 10:05 and ceiling gives 10:10. Rounding to
		// the minute gives 10:08, because 40 s rounds up. Rounding to the hour gives 10:00.
		Assert.Equal(new DateTime(2020, 1, 1, 10, 5, 0), t.Floor(DateTime_Extensions.TimeInterval.Minutes_5));
		Assert.Equal(new DateTime(2020, 1, 1, 10, 10, 0), t.Ceiling(DateTime_Extensions.TimeInterval.Minutes_5));
		Assert.Equal(new DateTime(2020, 1, 1, 10, 8, 0), t.Round(DateTime_Extensions.TimeInterval.Minute));
		Assert.Equal(new DateTime(2020, 1, 1, 10, 0, 0), t.Round(TimeSpan.FromHours(1)));
	}

	[Fact]
	public void Xml_saves_and_loads_objects_and_properties_by_file_and_text()
	{
		string dir = TempDir();
		Length saved = new Length(new Vector3(1f, 2f, 3f), Length.Unit_Type.Foot);
		string file = Path.Combine(dir, "length.xml");
		Assert.True(XML.SaveObject(saved, file));
		Length loaded = new Length();
		Assert.True(XML.LoadObject(ref loaded, file));
		// The loaded object is filled in through ref, and its value3 and unit match what was
		// saved.
		Assert.Equal(saved.value3, loaded.value3);
		Assert.Equal(Length.Unit_Type.Foot, loaded.unit);

		string text;
		Assert.True(XML.SaveObjectText(saved, out text));
		Length from_text = new Length();
		Assert.True(XML.LoadObjectText(ref from_text, text));
		Assert.Equal(saved.value3, from_text.value3);

		XmlProperty props = new XmlProperty(Path.Combine(dir, "props.xml"));
		props["server"] = "http://127.0.0.1";
		props["count"] = "3";
		// Setting the same key twice keeps a single item, so the reloaded store has 2 items.
		props["count"] = "4";
		Assert.True(props.Save());
		XmlProperty back = new XmlProperty(props.xml_savefile);
		Assert.True(back.Load());
		Assert.Equal(2, back.Count);
		Assert.Equal("4", back["count"]);
		// A missing key reads as null rather than throwing.
		Assert.Null(back["missing"]);
		// A key in other letters updates the stored item; an item without a value is skipped by the value search.
		back["Count"] = "5";
		back.Add("note", null);
		Assert.Equal("5", back["count"]);
		// The update under Count added no item, so only the null-valued note raised the count to
		// 3.
		Assert.Equal(3, back.Count);
		Assert.True(back.ContainsValue("5"));
		Assert.False(back.ContainsValue("x"));
		// A plain file name goes to the current folder.
		string plain = Guid.NewGuid().ToString("N") + ".xml";
		try { Assert.True(XML.SaveObject(saved, plain)); }
		finally { File.Delete(plain); }

		string xml_text;
		// The same store also round-trips through text, without a file.
		Assert.True(props.SaveText(out xml_text));
		XmlProperty text_back = new XmlProperty();
		Assert.True(text_back.LoadText(xml_text));
		Assert.Equal("http://127.0.0.1", text_back["server"]);
	}
}
