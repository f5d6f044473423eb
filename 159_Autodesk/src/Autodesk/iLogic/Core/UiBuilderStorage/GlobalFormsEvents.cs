/*
 * Provides process-wide notifications about forms. Callers use OnFormRemoved or
 * OnFormsListChanged, and each raises the matching static event with a null sender and an argument
 * object that carries either the form name or whether the directory changed. Handlers stay
 * attached until they are removed, because the events are static.
 */
using System;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    internal static class GlobalFormsEvents
    {
        public static event EventHandler<FormEventArgs> FormRemoved;
        public static event EventHandler<FormsListEventArgs> FormsListChanged;

        internal static void OnFormRemoved(string formName)
        {
            FormRemoved?.Invoke(null, new FormEventArgs(formName));
        }

        internal static void OnFormsListChanged(bool directoryChanged)
        {
            FormsListChanged?.Invoke(null, new FormsListEventArgs(directoryChanged));
        }
    }

    internal class FormEventArgs : EventArgs
    {
        internal string Name { get; }
        internal FormEventArgs(string name)
        {
            Name = name;
        }
    }

    internal class FormsListEventArgs : EventArgs
    {
        internal bool DirectoryChanged { get; }
        internal FormsListEventArgs(bool directoryChanged)
        {
            DirectoryChanged = directoryChanged;
        }
    }
}
