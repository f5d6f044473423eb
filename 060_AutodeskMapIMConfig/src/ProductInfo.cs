using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Provides information about the products that are supported by this installation.
    /// </summary>
    public static class ProductInfo
    {
        /// <summary>
        /// Gets the name of the default enterprise user.
        /// </summary>
        /// <value>The name of the default enterprise user.</value>
        [NotNull]
        public static string DefaultEnterpriseUserName
        {
            get { return "Administrator"; }
        }

        /// <summary>
        /// Gets the name of the currently running product.
        /// This will not check other products. Please use the Product Properties to get 
        /// the proper Product Name.
        /// </summary>
        /// <value>The name of the product.</value>
        [NotNull]
        public static string CurrentProductName
        {
            get
            {
                // Falls back to the client name for Unknown and for any other value not listed
                // here.
                switch (CurrentlyRunning)
                {
                    case Product.Client:
                        return ProductInfo.ClientProductName;
                    case Product.ClientStandalone:
                        return ProductInfo.ClientStandaloneProductName;
                    case Product.Admin:
                        return ProductInfo.AdminProductName;
                    case Product.ServerAdmin:
                        return ProductInfo.ServerAdminProductName;
                    case Product.SQLSheet:
                        return ProductInfo.SqlSheetProductName;
                    case Product.SecurityAdmin:
                        return ProductInfo.SecurityAdminProductName;
                    case Product.Web:
                        return ProductInfo.WebProductName;
                    case Product.Batch:
                        return ProductInfo.BatchProductName;
                    case Product.IMEditor:
                        return ProductInfo.IMEditorProductName;
                    default:
                        // Assume client product
                        return ProductInfo.ClientProductName;
                }
            }
        }

        /// <summary>
        /// Gets the product name of the client product. (To be used in 3rd party dlls.)
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        [Obsolete("Use CurrentProductName instead")]
        public static string GeneralProductName
        {
            get { return ClientProductName; }
        }

        /// <summary>
        /// Gets the product name of the client product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string ClientProductName
        {
            get { return Properties.Resources.ClientProductName; }
        }

        /// <summary>
        /// The product name of the client standalone
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string ClientStandaloneProductName
        {
            get { return Properties.Resources.ClientStandaloneProductName; }
        }

        /// <summary>
        /// Gets the product name of the admin product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string AdminProductName
        {
            get { return Properties.Resources.AdminProductName; }
        }

        /// <summary>
        /// Gets the product name of the web product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string WebProductName
        {
            get { return Properties.Resources.WebProductName; }
        }

        /// <summary>
        /// Gets the product name of the server admin product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string ServerAdminProductName
        {
            get { return Properties.Resources.ServerAdminProductName; }
        }

        /// <summary>
        /// Gets the product name of the security admin product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string SecurityAdminProductName
        {
            get { return Properties.Resources.SecurityAdminProductName; }
        }

        /// <summary>
        /// Gets the product name of the SQL Worksheet product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string SqlSheetProductName
        {
            get { return Properties.Resources.SqlSheetProductName; }
        }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string IMEditorProductName
        {
            get { return Properties.Resources.IMEditorProductName; }
        }

        /// <summary>
        /// Gets the product name of the batch product.
        /// </summary>
        /// <value>The product name.</value>
        [NotNull]
        public static string BatchProductName
        {
            get { return Properties.Resources.BatchProductName; }
        }

        /// <summary>
        /// Gets the build token.
        /// This identifier gets compiled into the executables to identify their build. (No longer supported.)
        /// There will be no replacement for this.
        /// </summary>
        /// <value>The build token.</value>
        [NotNull]
        [Obsolete("BuildToken is not supported anymore.")]
        public static string BuildToken
        {
            get { return Properties.Resources.BuildToken; }
        }

        /// <summary>
        /// Gets the product that is currently running.
        /// </summary>
        /// <value>The product that is currently running.</value>
        public static Product CurrentlyRunning { get; private set; }

        /// <summary>
        /// Updates the currently running product.
        /// </summary>
        /// <param name="product">The product that is currently running.</param>
        /// <exception cref="ArgumentException">Undefined product value.</exception>
        /// <exception cref="InvalidOperationException">Currently running product is already set.</exception>
        public static void SetCurrentlyRunningProduct(Product product)
        {
            // Rejects casts of integers that are not enum members.
            if (!Enum.IsDefined(typeof(Product), product))
                throw new ArgumentException("Undefined product value.");
            // Can be set only once per process; a second call throws even with the same value.
            // Setting Unknown again stays allowed because the check still passes.
            if (CurrentlyRunning != Product.Unknown)
                throw new InvalidOperationException("Currently running product is already set.");

            CurrentlyRunning = product;
        }

        /// <summary>
        /// Gets a value indicating whether [is currently running admin product].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is currently running admin product]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsCurrentlyRunningAdminProduct
        {
            get
            {
                // Client-side products, Web and Unknown all report false; admin-side tools report
                // true and read the admin identity section.
                switch (CurrentlyRunning)
                {
                    case Product.Client:
                    case Product.ClientStandalone:
                    case Product.Batch:
                        return false;
                    case Product.Admin:
                    case Product.ServerAdmin:
                    case Product.SQLSheet:
                    case Product.SecurityAdmin:
                    case Product.IMEditor:
                        return true;
                    default:
                        return false;
                }
            }
        }

    }
}
