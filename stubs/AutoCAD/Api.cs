// Stand-in for AutoCAD, not AutoCAD: only the API members that the plug-in calls, doing their
// work in memory so that the plug-in's code can run here.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public class CommandMethodAttribute : Attribute
    {
        public string GlobalName { get; }
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();
    }

    public class Document
    {
        public EditorInput.Editor Editor { get; } = new EditorInput.Editor();
        public DatabaseServices.Database Database { get; } = new DatabaseServices.Database();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        // As on AutoCAD's command line, no line break is added.
        public void WriteMessage(string message) => Console.Write(message);
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public double X, Y, Z;
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public override string ToString() => FormattableString.Invariant($"({X},{Y},{Z})");
    }

    public struct Vector3d
    {
        public double X, Y, Z;
        public static readonly Vector3d ZAxis = new Vector3d { Z = 1 };
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public class Color
    {
        public byte Red, Green, Blue;
        public static Color FromRgb(byte red, byte green, byte blue) => new Color { Red = red, Green = green, Blue = blue };
        public override string ToString() => Red + "," + Green + "," + Blue;
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    using Autodesk.AutoCAD.Geometry;

    public enum OpenMode { ForRead, ForWrite }

    public struct ObjectId
    {
        internal DBObject Object;
    }

    public class DBObject
    {
        internal BlockTableRecord Owner;
        internal ObjectId Id => new ObjectId { Object = this };
    }

    public class Database
    {
        readonly BlockTable Blocks = new BlockTable();
        public ObjectId BlockTableId => Blocks.Id;
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        internal List<Entity> ModelSpace => Blocks.Records[BlockTableRecord.ModelSpace].Entities;
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    // What a transaction adds is taken out again when it is disposed of without Commit.
    public class Transaction : IDisposable
    {
        readonly List<DBObject> Added = new List<DBObject>();
        bool Committed;

        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Object;
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { if (add) Added.Add(obj); }
        public void Commit() { Committed = true; }

        public void Dispose()
        {
            if (!Committed)
                foreach (DBObject obj in Added)
                    obj.Owner?.Entities.Remove((Entity)obj);
        }
    }

    public class BlockTable : DBObject
    {
        internal Dictionary<string, BlockTableRecord> Records = new Dictionary<string, BlockTableRecord>
        {
            { BlockTableRecord.ModelSpace, new BlockTableRecord() }
        };

        public ObjectId this[string name] => Records[name].Id;
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        internal List<Entity> Entities = new List<Entity>();

        public ObjectId AppendEntity(Entity entity)
        {
            entity.Owner = this;
            Entities.Add(entity);
            return entity.Id;
        }
    }

    // The host prints an entity as its kind, its shape and its colour (ByLayer when none is set).
    public class Entity : DBObject
    {
        public Colors.Color Color { get; set; }
        internal virtual string Shape => "";
        public override string ToString() => GetType().Name + " " + Shape + " " + (Color?.ToString() ?? "ByLayer");
    }

    public class DBPoint : Entity
    {
        public Point3d Position;
        public DBPoint(Point3d position) { Position = position; }
        internal override string Shape => Position.ToString();
    }

    public class Circle : Entity
    {
        public Point3d Center;
        public Vector3d Normal;
        public double Radius;
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }
        internal override string Shape => Center + FormattableString.Invariant($" r={Radius}");
    }

    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public string TextString { get; set; }
        internal override string Shape => Position + " \"" + TextString + "\"";
    }
}
