using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// <para>Represents the feature container document of a document. Contains a list of profiles. A profile restricts the visibility of the
    /// contained features to users in specific user groups and therefore can restrict the access to specific functionalities such as
    /// query structures to the current user by not assigning a profile which references the container. 
    /// </para>
    /// <para>
    ///     Users are assigned to usergroups (see UserGroupList and UserGroup). After
    ///     authentification of a user with a password and assignment to a database schema (the process of "login") the user represented
    ///     by together with its usergroups are "selected" by this connection. A profile references feature containers and references usergroups
    ///     the attribute of the profile deciedes to restrict a container to the user or to allow the profile for the user.
    /// </para>
    /// </summary>
    /// <remarks>
    ///     <para>Use <see cref="TBConnection.FeatureContainers"/> property to access</para>
    ///     <para>Initialized on first usage.</para>
    /// </remarks>
    public class FeatureContainerBase
    {
        /// <summary>
        /// Both lists are created on first access and then kept for the lifetime of this object.
        /// </summary>
        private FeatureContainerProfileList profiles;
        private FeatureContainerList containers;

        private readonly TBConnection connection;

        #region Constructors and initializers
        internal FeatureContainerBase(TBConnection connection)
        {
            this.connection = connection;
        }
        #endregion

        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }
        /// <summary>
        /// List containing all <see cref="FeatureContainerProfile"/>s.
        /// </summary>
        public FeatureContainerProfileList Profiles                   
        {
            get
            {
                if (profiles == null)
                {
                    // The second argument's meaning is defined by FeatureContainerProfileList.
                    profiles = new FeatureContainerProfileList(connection, true);
                }
                return profiles;
            }
        }

        /// <summary>
        /// List containing all <see cref="FeatureContainer"/>s.
        /// </summary>
        public FeatureContainerList Containers                   
        {
            get
            {
                if (containers == null)
                {
                    containers = new FeatureContainerList(connection);
                }
                return containers;
            }
        }
        
        /// <summary>
        /// Returns the <see cref="FeatureContainer.Name"/> of all <see cref="FeatureContainer"/>s to which access
        /// is restricted by the <paramref name="profile"/> .
        /// </summary>
        /// <param name="profile">The <see cref="FeatureContainerProfile"/> to check.</param>
        /// <returns>A list of the names of all restricted <see cref="FeatureContainer"/>s for the <paramref name="profile"/>.</returns>
        public List<string> GetRestrictedContainerNames(FeatureContainerProfile profile)
        {
            // Capacity is the container count, the largest possible result.
            List<string> restricedContainers = new List<string>(Containers.Count);

            foreach (FeatureContainer container in Containers)
            {
                // Every container must have been stored, since its ID is read without a null
                // check.
                if (profile.ContainerRestrictions.ContainsRestriction( container.ID.Value ))  
                {
                    restricedContainers.Add(container.Name);
                }
            }

            return restricedContainers;
        }


        /// <summary>
        /// Returns all <see cref="FeatureContainer"/>s whos access is restricted by the given <paramref name="profile"/>. 
        /// </summary>
        /// <param name="profile">The <see cref="FeatureContainerProfile"/> to check.</param>
        /// <returns>A list of all restricted <see cref="FeatureContainer"/>s for the <paramref name="profile"/>.</returns>
        public List<FeatureContainer> GetRestrictedContainers(FeatureContainerProfile profile)
        {
            List<FeatureContainer> restricedContainers = new List<FeatureContainer>(Containers.Count);

            foreach (FeatureContainer container in Containers)
            {
                if (profile.ContainerRestrictions.ContainsRestriction( container.ID.Value )) 
                {
                    restricedContainers.Add(container);
                }
            }

            return restricedContainers;
        }

        /// <summary>
        /// Returns <see langword="true"/> if the profile is restricted for the <see cref="TBSysConnection.SelectedUser"/> of theassociated <see cref="Sys.SysConnection"/>.
        /// </summary>
        /// <param name="profileName">The name of the profile by which to restrict.</param>
        /// <returns><see langword="true"/> if the profile is restricted otherwise <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="profileName"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">If a profile with name <paramref name="profileName"/> could not be found.</exception>
        public bool IsProfileRestricted([NotNull] string profileName)
        {
            if (profileName == null)
                throw new ArgumentNullException("profileName");

            // A null from the name lookup is turned into an ArgumentException.
            FeatureContainerProfile profile = Profiles[profileName];
            if (profile == null)
                throw new ArgumentException(string.Format("Profile {0} not found", profileName));

            return IsProfileRestricted(profile);
        }

        /// <summary>
        /// Returns <see langword="true"/> if the profile is restricted for the <see cref="TBSysConnection.SelectedUser"/> of the
        /// associated <see cref="Sys.SysConnection"/>.
        /// </summary>
        /// <param name="profile">The <see cref="FeatureContainerProfile"/> by which to restrict.</param>
        /// <returns><see langword="true"/> if the profile is restricted otherwise <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="profile"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">If the <paramref name="profile"/> is no part of this list.</exception>
        public bool IsProfileRestricted([NotNull] FeatureContainerProfile profile)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");
            // Only profiles of this document are checked; a profile from another connection
            // throws.
            if (!Profiles.Contains(profile))
                throw new InvalidOperationException(string.Format("Profile {0} is not part of this document.", profile.Name));

            // The profile is restricted only when all groups of the selected user are restricted;
            // any unrestricted group allows it. A user without groups gets true.
            foreach (UserGroup userGroup in Connection.TBSysConnection.SelectedUser.UserGroups)
            {
                if (!profile.ProfileRestrictions.ContainsRestriction(userGroup.ID))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns all <see cref="FeatureContainerProfile"/>s valid for the given <paramref name="user"/> 
        /// </summary>
        /// <param name="user">User by which to restrict</param>
        /// <returns>A list of all valid <see cref="FeatureContainerProfile"/>s for the <paramref name="user"/>.</returns>
        public List<FeatureContainerProfile> GetGrantedProfiles(User user)
        {
            List<FeatureContainerProfile> validProfiles = new List<FeatureContainerProfile>(Profiles.Count);

            UserUserGroups userUG = user.UserGroups;

            // A profile is granted when at least one of the user's groups is not restricted by it;
            // the Contains check keeps each profile once even when several groups grant it.
            foreach (FeatureContainerProfile profile in Profiles)
            {
                foreach (UserGroup ug in userUG)
                {
                    if (!profile.ProfileRestrictions.ContainsRestriction(ug.ID))
                        if (!validProfiles.Contains(profile))
                            validProfiles.Add(profile);
                }
            }

            return validProfiles;
        }
    }
}
