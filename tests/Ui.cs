using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>Drives the forms as a user would: dialogs answered as they open, timed clicks.</summary>
public static class Ui
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>Runs action; every form that opens meanwhile is handed to answer once.</summary>
    public static void Answering(Action<Form> answer, Action action)
    {
        HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                if (form.Visible && seen.Add(form)) answer(form);
        };
        timer.Start();
        try { action(); }
        finally { timer.Dispose(); }
    }

    /// <summary>Runs action once, after ms, while the message loop runs.</summary>
    public static void After(int ms, Action action)
    {
        Timer timer = new Timer { Interval = ms };
        timer.Tick += (s, e) => { timer.Dispose(); action(); };
        timer.Start();
    }

    /// <summary>Pumps messages for ms, or until done is true.</summary>
    public static void Wait(int ms, Func<bool> done = null)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < ms && (done == null || !done()))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }

    public static T Get<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, Any).GetValue(owner);
    }

    public static object Call(object owner, string name, params object[] args)
    {
        return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
    }

    public static IEnumerable<T> All<T>(Control root) where T : Control
    {
        foreach (Control child in root.Controls)
        {
            if (child is T) yield return (T)child;
            foreach (T inner in All<T>(child)) yield return inner;
        }
    }

    public static string MessageText(Form box)
    {
        FieldInfo text = box.GetType().GetField("msgbox_text", Any);
        return text == null ? null : (string)text.GetValue(box);
    }

    /// <summary>Types a file name into an open or save file dialog and confirms it.</summary>
    public static void ChooseFile(Form dialog, string file)
    {
        All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
        All<Button>(dialog).First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
    }

    public static void Cancel(Form dialog)
    {
        All<Button>(dialog).First(b => b.Text == "Cancel").PerformClick();
    }
}
