/*
 * Tests for serialization and configs. The XML policy must keep a DomainObject's Id through both
 * its string and its stream round trips. The JSON policy must write public fields and leave out
 * NonSerialized fields and properties. Configs save to and load from the data folder under a given
 * or a default file name, and game data loads from resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FourCrush.Scenes.Game.Config;
using FourCrush.UI.Game.Popups;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using SyroLio.Domain;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Framework
{
    /// <summary>
    /// Its Id comes from DomainObject; the XML test checks that this Id survives a round trip.
    /// </summary>
    public sealed class Record : DomainObject
    {
        public int Number;
        public List<string> Names;
    }

    /// <summary>
    /// Mixes a public field, a nested Vector2, a NonSerialized field and a property, so the JSON
    /// test can show which of them get written.
    /// </summary>
    public sealed class Shape
    {
        public int Number;
        public Vector2 Point;
        [NonSerialized] public int Skipped;
        public int Property { get; set; }
    }

    public sealed class JsonCfg : Config<JsonCfg, JsonSerializationPolicy>
    {
        public int Number;

        /// <summary>
        /// j.json is the name the test expects Save to use when it is called with no file name.
        /// </summary>
        public JsonCfg() : base("j.json")
        {
        }
    }

    public sealed class XmlCfg : Config<XmlCfg, XmlSerializationPolicy>
    {
        public int Number;

        public XmlCfg() : base("x.xml")
        {
        }
    }

    public sealed class ConfigTests : EngineTest
    {
        [Fact]
        public void XmlRoundTripKeepsTheDomainId()
        {
            var xml = new XmlSerializationPolicy();
            var record = new Record { Number = 3, Names = new List<string> { "a" } };
            var back = xml.RestoreFromString<Record>(xml.StoreToString(record));
            Assert.Equal((record.Id, 3, "a"), (back.Id, back.Number, back.Names[0]));
            // Covers the stream overloads too; the position is rewound because writing leaves it
            // at the end of the stream.
            var stream = new MemoryStream();
            xml.Store(record, stream);
            stream.Position = 0;
            Assert.Equal(record.Id, xml.Restore<Record>(stream).Id);
        }

        [Fact]
        public void JsonWritesPublicFieldsOnly()
        {
            var json = new JsonSerializationPolicy();
            var text = json.StoreToString(new Shape { Number = 4, Point = new Vector2(1, 2), Skipped = 5, Property = 6 });
            // Skipped is NonSerialized and Property is a property, so neither of them appears; the
            // floats are written with a decimal point.
            Assert.Equal("{\"Number\":4,\"Point\":{\"x\":1.0,\"y\":2.0}}", text);
            var back = json.RestoreFromString<Shape>(text);
            Assert.Equal((4, new Vector2(1, 2)), (back.Number, back.Point));
        }

        [Fact]
        public void ConfigsSaveAndLoadInTheSaveFolder()
        {
            new JsonCfg { Number = 7 }.Save();
            new XmlCfg { Number = 8 }.Save("other.xml");
            Assert.True(File.Exists(Path.Combine(DataPath, "j.json")));
            Assert.Equal(7, JsonCfg.Load("j.json").Number);
            Assert.Equal(8, XmlCfg.Load("other.xml").Number);
            // Only other.xml was written, so loading the default x.xml gives null rather than
            // throwing.
            Assert.Null(XmlCfg.Load("x.xml"));
        }

        [Fact]
        public void GameDataLoadsFromResources()
        {
            var shapes = ShapeConfig.LoadFromResources(ShapeConfig.FileName);
            // The test expects every shape to have 16 cells and the first shape to sit at offset
            // (-18, 16).
            Assert.All(shapes.Shapes, shape => Assert.Equal(16, shape.Cells.Length));
            Assert.Equal(new Vector2(-18, 16), shapes.Shapes[0].Offset);
            Assert.Equal(5, PoweUpConfig.LoadFromResources(PoweUpConfig.FileName).Boost5x5.Price);
        }
    }
}
