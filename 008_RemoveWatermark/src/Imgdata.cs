/*
 * Holds one image project: file details, view position and zoom, and a file-based undo/redo
 * history under ProjectDir. Each history entry is a timestamped copy of either the background
 * image img{Fmt} or the edit layer make.png. Undoing or redoing moves that copy back over the
 * working file and first saves the current file onto the opposite stack. AddRecord keeps one
 * LiteDB record per FileName.
 */
using LiteDB;
using ReactiveUI;
using System;
using System.Collections;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace RemoveWatermark
{
    public class Imgdata : ReactiveObject
    {

        string? fileName;
        string _outFile;
        /// <summary>
        /// Both stacks hold bare file names, resolved against UndoDir or RedoDir when popped.
        /// </summary>
        private Stack qUndo = new();//回退记录
        private Stack qRedo = new();//恢复记录
        bool state;
        double x;
        double y;
        float zoom = 1;
        string? bgImg;
        bool _canRedo;
        bool _canUndo;
        [BsonId]
        public ObjectId? Id { get; set; }
        public string? FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                this.RaisePropertyChanged();
            }
        }
        public string OutFile
        {
            get => _outFile;
            set
            {
                _outFile = value;
                this.RaisePropertyChanged();
            }
        }
        public string? Name { get; set; }
        public string? Fmt { get; set; }
        public long Size { get; set; }
        public bool State
        {
            get => state;
            set => this.RaiseAndSetIfChanged(ref state, value);
        }
        public double X
        {
            get => x;
            set => this.RaiseAndSetIfChanged(ref x, value);
        }
        public double Y
        {
            get => y;
            set => this.RaiseAndSetIfChanged(ref y, value);
        }
        public float Zoom
        {
            get => zoom;
            set => this.RaiseAndSetIfChanged(ref zoom, value);
        }
        public int W { get; set; }
        public int H { get; set; }
        public double Dpix { get; set; }
        public double Dpiy { get; set; }
        public DateTime CreateDate { get; set; }
        public string? BgImg
        {
            get => bgImg;
            set => this.RaiseAndSetIfChanged(ref bgImg, value);
        }
        public string? ProjectDir { get; set; }
        /// <summary>
        /// These paths need ProjectDir to be set first, because Path.Combine throws on null.
        /// </summary>
        public string UndoDir => System.IO.Path.Combine(ProjectDir, "Undo");
        public string RedoDir => System.IO.Path.Combine(ProjectDir, "Redo");
        public string MakeImg => System.IO.Path.Combine(ProjectDir, "make.png");
        public string TempImg => System.IO.Path.Combine(ProjectDir, "temp.png");
        public bool CanRedo
        {
            get => _canRedo;
            set => this.RaiseAndSetIfChanged(ref _canRedo, value);
        }
        public bool CanUndo
        {
            get => _canUndo;
            set => this.RaiseAndSetIfChanged(ref _canUndo, value);
        }

        /// <summary>
        /// 记录
        /// </summary>
        internal static void AddRecord(Imgdata idata)
        {
            idata.CreateDate = DateTime.Now;
            // Opens the database file l.db relative to the current directory on every call and
            // disposes it afterwards.
            using var db = new LiteDatabase("l.db");
            var col = db.GetCollection<Imgdata>("Imgdata");
            // The index on CreateDate is unique, so a second record with an identical timestamp
            // cannot be inserted.
            col.EnsureIndex(x => x.CreateDate, true);

            // Any earlier record for the same FileName is deleted first, so each file keeps only
            // its latest entry.
            var dd = col.FindOne(o => o.FileName == idata.FileName);
            if (dd != null)
            {
                col.Delete(dd.Id);
            }
            col.Insert(idata);
        }

        public void AddUndo(string s)
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(s);
            // Keeps the original name as a prefix, which is what DoUndo checks later. For example,
            // img.png saved at 14:03:05.123 becomes Undo\img140305123.png.
            var newFile = System.IO.Path.Combine(UndoDir, name + DateTime.Now.ToString("HHmmssfff") + System.IO.Path.GetExtension(s));
            // If there is no file yet, a blank W×H bitmap with the same DPI is saved, so undoing
            // restores an empty layer.
            if (!System.IO.File.Exists(s))
            {
                using var bmp = new Bitmap(W, H);
                bmp.SetResolution((float)Dpix, (float)Dpiy);
                bmp.Save(newFile);
            }
            else
            {
                // newFile is already a full path, so Path.Combine returns it unchanged.
                System.IO.File.Copy(s, System.IO.Path.Combine(UndoDir, newFile), true);
            }
            qUndo.Push(System.IO.Path.GetFileName(newFile));
            CanUndo = true;
        }
        public void AddRedo(string s)
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(s);
            var newFile = System.IO.Path.Combine(RedoDir, name + DateTime.Now.ToString("HHmmssfff") + System.IO.Path.GetExtension(s));
            if (!System.IO.File.Exists(s))
            {
                using var bmp = new Bitmap(W, H);
                bmp.SetResolution((float)Dpix, (float)Dpiy);
                bmp.Save(newFile);
            }
            else
            {
                System.IO.File.Copy(s, System.IO.Path.Combine(RedoDir, newFile), true);
            }
            qRedo.Push(System.IO.Path.GetFileName(newFile));
            CanRedo = true;
        }
        public (string file, string type) DoUndo()
        {
            // Returns an empty pair when there is nothing to undo.
            if (qUndo.Count == 0) return (string.Empty, string.Empty);
            var file = qUndo.Pop()!.ToString();
            var undoFile = System.IO.Path.Combine(UndoDir, file!);
            // A name starting with "img" restores the background image, and any other name
            // restores make.png. For example, "make140305123.png" goes back to make.png.
            if (file!.StartsWith("img"))
            {
                // The current working file is saved to the redo stack before it is overwritten, so
                // redo can swap it back.
                AddRedo(System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                if (System.IO.File.Exists(System.IO.Path.Combine(ProjectDir, "img" + Fmt)))
                {
                    System.IO.File.Delete(System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                }
                // Move consumes the snapshot, so the Undo folder only holds entries that are still
                // on the stack.
                System.IO.File.Move(undoFile, System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                // The property's value is unchanged; the notification makes bindings reload the
                // replaced file.
                this.RaisePropertyChanged(nameof(BgImg));
            }
            else
            {
                AddRedo(System.IO.Path.Combine(ProjectDir, "make.png"));
                if (System.IO.File.Exists(System.IO.Path.Combine(ProjectDir, "make.png")))
                {
                    System.IO.File.Delete(System.IO.Path.Combine(ProjectDir, "make.png"));
                }
                System.IO.File.Move(undoFile, System.IO.Path.Combine(ProjectDir, "make.png"));
                this.RaisePropertyChanged(nameof(MakeImg));
            }
            CanUndo = qUndo.Count > 0;
            // Returns the snapshot's former path, which no longer exists after the move, together
            // with its first three characters: "img" or "mak".
            return (undoFile, file.Substring(0, 3));
        }
        public (string file, string type) DoRedo()
        {
            if (qRedo.Count == 0) return (string.Empty, string.Empty);
            var f = qRedo.Pop();
            if (f is string file)
            {
                var redoFile = System.IO.Path.Combine(RedoDir, file);
                if (file.StartsWith("img"))
                {
                    // Mirrors DoUndo with the stacks swapped; the current file goes onto the undo
                    // stack.
                    AddUndo(System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                    if (System.IO.File.Exists(System.IO.Path.Combine(ProjectDir, "img" + Fmt)))
                    {
                        System.IO.File.Delete(System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                    }
                    System.IO.File.Move(redoFile, System.IO.Path.Combine(ProjectDir, "img" + Fmt));
                    this.RaisePropertyChanged(nameof(BgImg));
                }
                else
                {
                    AddUndo(System.IO.Path.Combine(ProjectDir, "make.png"));
                    if (System.IO.File.Exists(System.IO.Path.Combine(ProjectDir, "make.png")))
                    {
                        System.IO.File.Delete(System.IO.Path.Combine(ProjectDir, "make.png"));
                    }
                    System.IO.File.Move(redoFile, System.IO.Path.Combine(ProjectDir, "make.png"));
                    this.RaisePropertyChanged(nameof(MakeImg));
                }
                CanRedo = qRedo.Count > 0;
                return (redoFile, file.Substring(0, 3));
            }
            return (string.Empty, string.Empty);
        }
        public void Clear()
        {
            qUndo.Clear();
            qRedo.Clear();
            CanRedo = false;
            CanUndo = false;
            // Directory.GetFiles throws if the Undo or Redo folder does not exist.
            foreach (string s in System.IO.Directory.GetFiles(UndoDir))
            {
                System.IO.File.Delete(s);
            }
            foreach (string s in System.IO.Directory.GetFiles(RedoDir))
            {
                System.IO.File.Delete(s);
            }
            // Only the edit layer is removed; the background image img{Fmt} is kept.
            System.IO.File.Delete(System.IO.Path.Combine(ProjectDir, "make.png"));
        }
    }
}
