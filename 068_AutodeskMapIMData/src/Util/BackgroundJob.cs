using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Signature of a method used to delegate background jobs.
/// </summary>
/// <typeparam name="T">Type of parameters this method takes.</typeparam>
/// <param name="status">Progress form.</param>
/// <param name="parameters">Parameters.</param>
[Obsolete("Class moved to Autodesk.Map.IM.Forms.Desktop", true)]
public delegate void BackgroundJob<in T>([NotNull] IStatusDisplay status, [NotNull] params T[] parameters);
