namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Use this class to form delegate to use in dialogs, forms etc.
/// E.g. after new button is pressed in UI lot of work must be done.
/// To create new event with new button we must connect to function(delegate)
/// which has as a parameter parameters,managers etc and
/// returns a value wich tell if event must continue to get infomation that
/// must to or not.For example new product or not confirmation if we have only
/// 1 product, or name, or nothing.
/// </summary>
public delegate void GenericDelegate();

/// <summary>
/// Delegate method with one parameter.
/// </summary>
/// <typeparam name="T">Type of the parameter.</typeparam>
/// <param name="first">Provides a generic way to say generic delegate in pattern which takes 1 extra param.</param>
public delegate void GenericDelegate<in T>(T first);

/// <summary>
/// Delegate method with 2 parameters.
/// </summary>
/// <typeparam name="T">Type of the first parameter.</typeparam>
/// <typeparam name="U">Type of the second parameter.</typeparam>
/// <param name="first">The first parameter.</param>
/// <param name="second">The second parameter.</param>
public delegate void GenericDelegate<in T, in U>(T first, U second);

/// <summary>
/// Delegate method with 3 parameters.
/// </summary>
/// <typeparam name="T">Type of the first parameter.</typeparam>
/// <typeparam name="U">Type of the second parameter.</typeparam>
/// <typeparam name="V">Type of the third parameter.</typeparam>
/// <param name="first">The first parameter.</param>
/// <param name="second">The second parameter.</param>
/// <param name="third">The third parameter.</param>
public delegate void GenericDelegate<in T, in U, in V>(T first, U second, V third);
