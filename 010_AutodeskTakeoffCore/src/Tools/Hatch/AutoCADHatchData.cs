using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Globalization;
using Autodesk.Takeoff.Common;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Core.Tools.Hatch
{
	[Serializable]
	class AutoCADHatchData : ITakeoffHatchData, ICloneable
	{
		public const int DefaultImageWidth = 30;
		public const int DefaultImageHeight = 30;

		/// <summary>
		/// lines must not be null; its Length is read before the loop.
		/// </summary>
		public AutoCADHatchData(string name, string descrption, AutoCADLine[] lines)
		{
			mName = name;
			mDescription = descrption;

			mLines = new List<ITakeoffHatchLine>(lines.Length);

			foreach (AutoCADLine line in lines)
			{
				mLines.Add(line);
			}
		}

		public AutoCADHatchData()
		{
		}

		private string mName = string.Empty;
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		private string mDescription = string.Empty;
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		private Image mImage;
		//Image is generated only once when user lists the hatch
		public Image Image
		{
			get
			{

				if (mImage == null)
				{
					// Built lazily at 30 by 30 and cached; later changes to Lines do not refresh
					// it.
					mImage = AutoCADHatchImageBuilder.GenerateImage(this, new Size(DefaultImageWidth, DefaultImageHeight));
				}
				return mImage;
			}
		}

		private List<ITakeoffHatchLine> mLines;
		public IList<ITakeoffHatchLine> Lines
		{
			get
			{
				// Returns a read-only wrapper, so callers cannot change the list through this
				// property.
				return mLines.AsReadOnly();
			}
			internal set
			{
				mLines = new List<ITakeoffHatchLine>(value);
			}
		}
		
		/// <summary>
		/// Each line becomes "x,y,angle,deltay,deltax,count:d1,d2,...;" with lengths scaled by 0.1;
		/// angle and count are not scaled. Note deltay is written before deltax.
		/// </summary>
		public string ToADRString()
		{
			int lineCount = 0;

			const float CONVERSIONRATIO = 0.1F;
			System.Text.StringBuilder formula = new System.Text.StringBuilder();
			foreach (ITakeoffHatchLine line in Lines)
			{
				float x = (float)line.OriginalX;
				float y = (float)line.OriginalY;
				float angle = (float)line.Angle;
				float deltax = (float)line.DeltaX;
				float deltay = (float)line.DeltaY;

				List<float> dashItems = new List<float>();
				int itemcounts = 0;
				if (line.Dashes != null)
				{
					itemcounts = line.Dashes.Length;
					// A line with an odd number of dashes is left out of the output entirely.
					if (itemcounts % 2 != 0)
					{
						continue;
					}
					// Works on a copy so the stored pattern is unchanged by the sign flips below.
					double[] dashes = line.Dashes.Clone() as double[];

					//Origianlly Dash on negtive dirction can't be supported by AutoCAD so we need to change its angle and dash direction.
					//For the second element in Dashes, negtive is not meaning the same as it is in the first element. It just means gap
					if (dashes[0] < 0)
					{
						// Turning the line by pi lets a leading negative dash be drawn forward.
						// Within each pair starting negative, the two values swap so the gap comes
						// first.
						angle += (float)Math.PI;
						for (int index = 0; index < itemcounts; index += 2)
						{
							if (dashes[index] < 0)
							{
								double tempValue = dashes[index];
								dashes[index] = dashes[index + 1];

								//Keep its original value for the second element so uesr can write it back
								//AutoCAD has no meaning for a value less than zero, and its behavior is the same with its absolute value.
								dashes[index + 1] = tempValue;
							}
						}
					}

					//Make all the items posetive number becasue ADR wizard can't read negtive number.
					for (int index = 0; index < itemcounts; index++)
					{
						if (dashes[index] < 0)
						{
							dashes[index] = -1 * dashes[index];
						}
					}
                    
					//Scale
					foreach (double item in dashes)
					{
						float value = (float)item;
						dashItems.Add(value * CONVERSIONRATIO);
					}
				}

				//Using "." as a decimal point is very important because it's CLR's 
				//favor and it's also a necessity to work on Non-english systems.
				//For the formating string, "{0}" can't work on g_german version of AutoCAD(For the float and double value CAD might
				//convert it to -1,00000000 and CLR change it into a string "-1.00000000".)
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0},", x * CONVERSIONRATIO);
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0},", y * CONVERSIONRATIO);
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0},", angle);
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0},", deltay * CONVERSIONRATIO);
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0},", deltax * CONVERSIONRATIO);
				// A null Dashes writes a count of 0 and nothing after the colon.
				formula.AppendFormat(CultureInfo.InvariantCulture, "{0}:", itemcounts);

				if (dashItems.Count != 0)
				{
					for (int index = 0; index < dashItems.Count; )
					{
						formula.AppendFormat(CultureInfo.InvariantCulture, "{0}", dashItems[index]);
						if (++index < dashItems.Count)
						{
							formula.Append(',');
						}
					}
				}
				formula.Append(';');
				lineCount++;
			}
			return formula.ToString();
		}

		public object Clone()
		{
			// Lines that are not cloneable AutoCADLine objects are silently dropped from the copy.
			List<AutoCADLine> lines = new List<AutoCADLine>();
			foreach (ITakeoffHatchLine line in Lines)
			{
				ICloneable cloneableLine = line as ICloneable;
				if (cloneableLine != null)
				{
					AutoCADLine autocadLine = cloneableLine.Clone() as AutoCADLine;
					if (autocadLine != null)
					{
						lines.Add(autocadLine);
					}
				}
			}
			AutoCADHatchData hatchdata = new AutoCADHatchData(this.Name, this.Description, lines.ToArray());
			return hatchdata;
		}
	}
}
