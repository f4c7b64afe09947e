using System;
using System.Reflection;
using System.Windows.Forms;
using DataAnalysis;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// The main window as Program starts it, on a fresh data folder, and access to its parts.
    /// </summary>
    static class MainWindow
    {
        public static DataAnalysisMainForm Open(string accessLevel = "dev")
        {
            Program.dataFolder = TestFiles.NewFolder();
            DataAnalysisMainForm form = new DataAnalysisMainForm(false, accessLevel);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            try
            {
                return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
