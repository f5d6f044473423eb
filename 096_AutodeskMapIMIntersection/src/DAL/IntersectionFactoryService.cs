using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.DAL
{
	/// <summary>
	/// Singleton service for creating IIntersectionFactory objects.
	/// </summary>
	internal class IntersectionFactoryService
	{
		/// <summary>
		/// Keyed by ConnectionIdentifier.DatabaseType with case-sensitive string comparison; holds
		/// at most one factory per database type.
		/// </summary>
		private readonly Dictionary<string, IIntersectionFactory> databaseIntersectionFactoryMap;

		private static IntersectionFactoryService instance;

		private IntersectionFactoryService()
		{
			this.databaseIntersectionFactoryMap = new Dictionary<string, IIntersectionFactory>();
		}

		/// <summary>
		/// Gets the current instance of the IntersectionFactoryService.
		/// </summary>
		public static IntersectionFactoryService Instance
		{
			// Created on first access and reused for every later access.
			get
			{
				if (instance == null)
				{
					instance = new IntersectionFactoryService();
				}

				return instance;
			}
		}

		/// <summary>
		/// Registers <paramref name="intersectionFactory"/> under <paramref name="databaseType"/>.
		/// </summary>
		/// <param name="databaseType">Database type.</param>
		/// <param name="intersectionFactory">Intersection factory.</param>
		/// <exception cref="ArgumentNullException">Thrown when any parameter is null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when cannot register the database.</exception>
		public void Register([NotNull] string databaseType, [NotNull] IIntersectionFactory intersectionFactory)
		{
			if (databaseType == null)
			{
				throw new ArgumentNullException(nameof(databaseType));
			}

			if (intersectionFactory == null)
			{
				throw new ArgumentNullException(nameof(intersectionFactory));
			}

			// A second registration for the same type throws instead of replacing the first, so
			// the first registered factory stays in effect.
			if (this.databaseIntersectionFactoryMap.ContainsKey(databaseType))
			{
				throw new InvalidOperationException($"IntersectionFactory implementation for database type '{databaseType}' has alredy been registered!");
			}

			this.databaseIntersectionFactoryMap.Add(databaseType, intersectionFactory);
		}

		/// <summary>
		/// Returns a registered intersection factory for <paramref name="connectionIdentifier"/> or the default factory.
		/// </summary>
		/// <param name="connectionIdentifier">Connection identifier.</param>
		/// <returns><see cref="IIntersectionFactory"/>.</returns>
		[NotNull]
		public IIntersectionFactory GetFactory([NotNull] ConnectionIdentifier connectionIdentifier)
		{
			if (connectionIdentifier == null)
			{
				throw new ArgumentNullException(nameof(connectionIdentifier));
			}

			// An unregistered type gets a new DefaultIntersectionFactory on each call, and that
			// factory is never added to the map.
			if (this.databaseIntersectionFactoryMap.TryGetValue(connectionIdentifier.DatabaseType, out var intersectionFactory))
			{
				return intersectionFactory;
			}

			return new DefaultIntersectionFactory();
		}
	}
}
