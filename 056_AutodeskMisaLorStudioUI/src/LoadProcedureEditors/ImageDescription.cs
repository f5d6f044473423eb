using System;
using Autodesk.MisaLor.Studio.ImageEngine;
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
	/// <summary>
	/// Holds a raster image's pixel size, tiling, format and georeference, along with the values
	/// read at load time so user overrides can be reset. Property changes raise change events only
	/// when the value actually differs.
	/// </summary>
	public class ImageDescription : ModelObject
	{
		public static string PROP_FILEPATH = "FilePath";
		public static string PROP_IMAGENAME = "ImageName";
		public static string PROP_TOP = "Top";
		public static string PROP_LEFT = "Left";
		public static string PROP_BOTTOM = "Bottom";
		public static string PROP_RIGHT = "Right";
		public static string PROP_SCALEX = "ScaleX";
		public static string PROP_SCALEY = "ScaleY";
		public static string PROP_ROTATION = "Rotation";

		private string filePath;
		private string imageName;
		private int imageWidth;
		private int imageHeight;
		private int tileWidth;
		private int tileHeight;
		private double origX;
		private double origY;
		private double origScaleX;
		private double origScaleY;

		private double rotation;

        //Current values
        private double locationX;
        private double locationY;
        private double scaleX;
        private double scaleY;
        
        //Image properties
        public string imageFormat;
        public ColorType colorType;
        public PixelType pixelType;
        public BitsPerPixel bitsPerPixel;
        public int bitsUsedPerPixel;

        //did the image load successfully
        public bool valid;

        #region Image Description Modifiers

        public string FilePath
		{
			get { return filePath; }
			set
			{
				if (filePath != value)
				{
					object oldValue = filePath;
					filePath = value;
					FirePropertyChangeEvent(ImageDescription.PROP_FILEPATH, oldValue, value);
                }
			}
		}

		/// <summary>
		/// Gets/Sets the Y coordinate outside edge of the bottom edge of the raster image
		/// </summary>
		/// <value>The Y coordinate of the outside edge of the bottom edge of the raster image</value>
		public double Bottom
		{
			get { return locationY; }
			set
			{
				if (value != locationY)
				{
					double oldValue = locationY;
					this.locationY = value;
					FirePropertyChangeEvent(ImageDescription.PROP_BOTTOM, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the X coordinate outside edge of the left edge of the raster image.
		/// </summary>
		/// <value>The X coordinate of the outside edge of the left edge of the raster
		/// image</value>
		public double Left
		{
			get { return locationX; }
			set
			{
				if (locationX != value)
				{
					object oldValue = locationX;
					this.locationX = value;
					FirePropertyChangeEvent(ImageDescription.PROP_LEFT, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the Y coordinate outside edge of the top edge of the raster image
		/// </summary>
		/// <value>The Y coordinate of the outside edge of the top edge of the image</value>
		public double Top
		{
			// Top is derived rather than stored: Bottom plus pixel height times ScaleY. With
			// Bottom 100, 50 rows and ScaleY 2, Top is 200.
			get { return locationY + imageHeight * scaleY; }
			set
			{
				// Setting Top keeps Bottom fixed and solves for ScaleY. Setting Top to 300 in the
				// example above gives ScaleY (300-100)/50 = 4. When PixelHeight is 0 the division
				// gives infinity or NaN.
				if (Top != value)
				{
					object oldValue = Top;
                    scaleY = (value - Bottom) / PixelHeight;
					FirePropertyChangeEvent(ImageDescription.PROP_TOP, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the X coordinate outside edge of the right edge of the raster image
		/// </summary>
		/// <value>The X coordinate of the outside edge of the right edge of the raster
		/// image</value>
		public double Right
		{
			// Right is derived rather than stored: Left plus pixel width times ScaleX.
			get { return locationX + imageWidth * scaleX; }
			set
			{
				// Setting Right keeps Left fixed and recomputes ScaleX. It does not raise a ScaleX
				// change event, even though ScaleX changes.
				if (value != Right)
				{
					object oldValue = Right;
                    scaleX = (value - Left) / PixelWidth;
					FirePropertyChangeEvent(ImageDescription.PROP_RIGHT, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the distance ground units per pixel in the X direction
		/// </summary>
		/// <value>Ground unit distance per pixel in the X direction</value>
		public double ScaleX
		{
			get { return scaleX; }
			set
			{
				if (scaleX != value)
				{
					object oldValue = scaleX;
					scaleX = value;
					FirePropertyChangeEvent(ImageDescription.PROP_SCALEX, oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the distance ground units per pixel in the Y direction. Typically this
		/// is the negative of the X direction.
		/// </summary>
		/// <value>Ground unit distance per pixel in the Y direction</value>
		public double ScaleY
		{
			get { return scaleY; }
			set
			{
				if (scaleY != value)
				{
					object oldValue = scaleY;
					scaleY = value;
					FirePropertyChangeEvent(ImageDescription.PROP_SCALEY, oldValue, value);
				}
			}
		}

		public double Rotation
		{
			get { return rotation; }
			set
			{
				if (rotation != value)
				{
					object oldValue = rotation;
					rotation = value;
					FirePropertyChangeEvent(ImageDescription.PROP_ROTATION, oldValue, value);
				}
			}
		}

		#endregion Image Description Modifiers

		#region Image Description Properties

		/// <summary>
		/// Gets the ground unit width of the image
		/// </summary>
		/// <value>The ground unit width of the image</value>
		public double Width
		{
			// The absolute value keeps the ground width positive even when the scale is negative.
			get { return Math.Abs(imageWidth * scaleX); }
		}

		/// <summary>
		/// Gets the ground unit height of the image
		/// </summary>
		/// <value>The ground unit height of the image</value>
		public double Height
		{
			// ScaleY is often negative, so the absolute value keeps the ground height positive.
			get { return Math.Abs(imageHeight * scaleY); }
		}

		/// <summary>
		/// Gets the width of the raw image in pixels
		/// </summary>
		/// <value>The width of the raw image in pixels</value>
		public int PixelWidth
		{
			get { return imageWidth; }
		}

		/// <summary>
		/// Gets the height of the raw image in pixels
		/// </summary>
		/// <value>The height of the raw image in pixels</value>
		public int PixelHeight
		{
			get { return imageHeight; }
		}

		/// <summary>
		/// Gets the width in pixels of the tile partition of the raw image
		/// </summary>
		/// <value>Width in pixels of the tile partition</value>
		public int TileWidth
		{
			get { return tileWidth; }
		}

		/// <summary>
		/// Gets the height in pixels of the tile partition of the raw image
		/// </summary>
		/// <value>Height in pixels of the tile partition</value>
		public int TileHeight
		{
			get { return tileHeight; }
		}

		public string ImageName
		{
			get { return imageName; }
			set
			{
				if (imageName != value)
				{
					object oldValue = imageName;
					imageName = value;
					FirePropertyChangeEvent(ImageDescription.PROP_IMAGENAME, oldValue, value);
				}
			}
		}

		public string GeoreferenceString
		{
			get
			{
                GeoReference geoRef = new GeoReference(locationX, locationY, scaleX, scaleY, rotation);
                return geoRef.GeoRefString;
			}
		}

		public bool HasGeoreferences
		{
			get
			{
				// A zero scale on either axis means no georeference was read, because the
				// constructor zeroes everything when the image has none.
				return (scaleX != 0 && scaleY != 0);
			}
		}
		#endregion

		/// <summary>
		/// Writes the fields directly, so no change events are raised. If the string cannot be
		/// parsed, the exception is swallowed. Fields assigned before the failure keep their new
		/// values.
		/// </summary>
		public void SetOverrides(string geoRefString)
		{
			try
			{
                GeoReference geoRef = new GeoReference(geoRefString);
                locationX = geoRef.X;
                locationY = geoRef.Y;
                scaleX = geoRef.ScaleX;
                scaleY = geoRef.ScaleY;
                rotation = geoRef.Rotation;
            }
			catch (Exception) { }
		}

		/// <summary>
		/// The object is marked valid only after the image file has been read successfully. A null
		/// path, a missing file or an unreadable image leaves it invalid, with zero dimensions.
		/// </summary>
		public ImageDescription(string rasterFilePath)
		{
            valid = false;

			filePath = rasterFilePath;

			if (filePath != null && File.Exists(filePath))
			{
				imageName = Path.GetFileNameWithoutExtension(filePath);
                AtilImageEngine imageEngine = AtilImageEngine.GetIEInstance();
                AtilImage image = imageEngine.ReadImageFile(filePath);

                if (image == null)
                    return;

                imageWidth = imageEngine.GetWidth(image);
                imageHeight = imageEngine.GetHeight(image);
                tileWidth = imageEngine.GetTileWidth(image);
                tileHeight = imageEngine.GetTileHeight(image);

                pixelType = imageEngine.GetPixelType(image);
                imageFormat = imageEngine.GetImageFormat(image);
                colorType = imageEngine.GetColorType(image);
                bitsPerPixel = imageEngine.GetBitsPerPixel(image);
                bitsUsedPerPixel = imageEngine.GetBitsUsedPerPixel(image);

                GeoReference geoRef = image.GeoReference;

                // If the image has no georeference, every value is zeroed, which makes
                // HasGeoreferences false.
                if (geoRef == null)
                {
                    locationX = 0;
                    locationY = 0;
                    scaleX = 0;
                    scaleY = 0;
                    rotation = 0;
                }
                else
                {
                    locationX = geoRef.X;
                    locationY = geoRef.Y;
                    scaleX = geoRef.ScaleX;
                    scaleY = geoRef.ScaleY;
                    rotation = geoRef.Rotation;
                }

				// The ScaleX/Y and Left must be set
				origScaleX = this.scaleX;
				origScaleY = this.scaleY;
				origX = this.locationX;
				origY = this.locationY;

                // The native image is released only on the success path. The early return when the
                // image is null has nothing to release.
                image.Release();
                valid = true;
			}
		}

		/// <summary>
		/// Goes through the setters so listeners are notified. Rotation is not restored here.
		/// </summary>
		public void ResetOverrides()
		{
			Left = origX;
			Bottom = origY;
			ScaleX = origScaleX;
			ScaleY = origScaleY;
		}

		/// <summary>
		/// A snapshot of the placement values, used so a reset can be undone.
		/// </summary>
		public class Memento
		{
			internal double x;
			internal double y;
			internal double xScale;
			internal double yScale;
			internal double rotation;

			public Memento(ImageDescription imageDesc)
			{
				x = imageDesc.Left;
				y = imageDesc.Bottom;
				xScale = imageDesc.ScaleX;
				yScale = imageDesc.ScaleY;
				rotation = imageDesc.Rotation;
			}
		}

		public ImageDescription.Memento GetMemento()
		{
			return new ImageDescription.Memento(this);
		}

		public void SetMemento(ImageDescription.Memento memento)
		{
			Left = memento.x;
			Bottom = memento.y;
			ScaleX = memento.xScale;
			ScaleY = memento.yScale;
            // Rotation is restored as well, unlike in ResetOverrides.
            Rotation = memento.rotation;
		}

		public class ResetExtentsCommand : Command.Command
		{
			private ImageDescription imageDescription;
			private ImageDescription.Memento memento;

			public ResetExtentsCommand(ImageDescription imageDesc, string description) :
				base(description)
			{
				this.imageDescription = imageDesc;
			}

			public override void Execute()
			{
				base.Execute();
				// The snapshot must be taken before the reset, or Undo would restore the values
				// that were already reset.
				memento = imageDescription.GetMemento();

				imageDescription.ResetOverrides();
			}

			public override void Undo()
			{
				base.Undo();
				imageDescription.SetMemento(memento);
			}
		}
	}
}
