/*
 * Declares nullable classification values, each readable and writable, so any of them may hold no
 * value. Only SKDv, SKSv and SKBv have both Auto and Manu variants, while all the others have only
 * Auto.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API;

public interface IClassifiable
{
    long? SKDvAuto { get; set; }
    long? SKDvManu { get; set; }
    long? SKSvAuto { get; set; }
    long? SKSvManu { get; set; }
    long? SKBvAuto { get; set; }
    long? SKBvManu { get; set; }
    long? SZDvAuto { get; set; }
    long? SZSvAuto { get; set; }
    long? SZBvAuto { get; set; }
    long? SZDeAuto { get; set; }
    long? SZSeAuto { get; set; }
    long? SZBeAuto { get; set; }
    long? SKDeAuto { get; set; }
    long? SKSeAuto { get; set; }
    long? SKBeAuto { get; set; }
    long? MaxSZeAuto { get; set; }
    long? MaxSKeAuto { get; set; }
    bool? ClassificationValuesWriteProtected { get; set; }

}
