/*
 * Converts the expression section of an FDO provider capabilities document into editor types: an
 * array of expression types and a collection of function definitions. Each function is rebuilt
 * from its signatures, and each signature from its arguments. Each argument carries its allowed
 * values as string constraints. Stylization functions are appended last, whatever the provider
 * section contains. ExpressionTypes stays null when the provider lists no types.
 */
using System;
using System.ComponentModel;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using Autodesk.MisaLor.Studio.Feature.Xml;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using Autodesk.MisaLor.Studio.UIContext;

namespace Autodesk.MisaLor.Studio.UI
{
    public class ExpressionCapabilitiesImp : IExpressionCapabilities, IDisposable
    {
        FunctionDefinitionCollection functions;
        ExpressionType[] types;

        public ExpressionCapabilitiesImp(FdoProviderCapabilitiesExpression expression)
        {
            functions = new FunctionDefinitionCollection();
            if (expression != null)
            {
                //copy expression types
                if (expression.Type != null)
                {
                    types = new ExpressionType[expression.Type.Length];
                    for (int i = 0; i < expression.Type.Length; i++)
                    {
                        // The cast maps each provider value to the FDO enum member with the same
                        // number.
                        types[i] = (ExpressionType)expression.Type[i];
                    }
                }

                //copy function definition list
                if (expression.FunctionDefinitionList != null)
                {
                    
                    foreach (FdoProviderCapabilitiesExpressionFunctionDefinition f in expression.FunctionDefinitionList)
                    {
                        SignatureDefinitionCollection signDef = new SignatureDefinitionCollection();
                        //process signature definition
                        FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinition[] fdo_signatures = f.SignatureDefinitionCollection;
                        if (fdo_signatures != null)
                        {
                            foreach (FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinition s in fdo_signatures)
                            {
                                //copy argument definition
                                FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionList fdo_argumentsList = s.ArgumentDefinitionList;
                                // Each signature must carry an argument list object, because it is
                                // dereferenced directly. Only its inner array may be null, which
                                // gives a signature with no arguments.
                                FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionListArgumentDefinition[] fdo_arguments = fdo_argumentsList.ArgumentDefinition;
                                ArgumentDefinitionCollection argsDef = new ArgumentDefinitionCollection();
                                if (fdo_arguments != null)
                                {
                                    foreach (FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionListArgumentDefinition a in fdo_arguments)
                                    {
                                        ArgumentDefinition argDef = new ArgumentDefinition(a.Name, a.Description, a.PropertyType, a.DataType);
                                        //copy propertyValueConstraint
                                        PropertyValueConstraintList propValList = new PropertyValueConstraintList();
                                        DataValueCollection dvCollection = propValList.ConstraintList;
                                        if (a.PropertyValueConstraintList != null)
                                        {
                                            foreach (string sPropVal in a.PropertyValueConstraintList)
                                            {
                                                StringValue sVal = new StringValue(sPropVal);
                                                dvCollection.Add(sVal);
                                            }
                                        }
                                        argDef.ArgumentValueList = propValList;
                                        argsDef.Add(argDef);
                                    }
                                }

                                SignatureDefinition sigDef = new SignatureDefinition(s.PropertyType, s.DataType, argsDef);
                                signDef.Add(sigDef);
                            }
                        }

                        // The provider's aggregate flag, category and variable-argument flag are
                        // copied as they are.
                        FunctionDefinition newf = new FunctionDefinition(f.Name,
                            f.Description, f.IsAggregate, signDef,
                            f.CategoryType, f.IsSupportsVariableArgumentsList);
                        functions.Add(newf);
                    }
                }

            }
            // Runs for every instance, including one built from a null expression section.
            StudioStyleEditorContext.AddStylizationExpressionFunctions(functions);
        }

        public ExpressionType[] ExpressionTypes
        {
            get { return types; }
        }

        public FunctionDefinitionCollection Functions
        {
            get { return functions; }
        }

        /// <summary>
        /// After this call, both properties return null.
        /// </summary>
        void IDisposable.Dispose()
        {
            functions = null;
            types = null;
        }
    }
}
