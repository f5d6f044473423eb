/*
 * Utilisation kinds run from one to nineteen without gaps; Other and TBD stay at 10000 and 10001.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Tracing
{
	public enum UtilisationId
	{
		Unknown=1,
		CleanWater = 2,
		IndustryWater =3,
		MixedWater =4,
		RainWater =5,
		River =6,
		WasteWater =7,
		Drainage =8,
		KR=9,
		KS=10,
		KM=11,
		KW=12,
		DR=13,
		DS=14,
		DM=15,
		GR=16,
		GS=17,
		GM=18,
		GW=19,
		Other = 10000,
		TBD = 10001   
	}
}
