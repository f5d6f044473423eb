namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The parameter values of a running rule: the rule's code reads and sets them by their index
    /// in the rule's list of used parameters, and the changed ones are written back to the model
    /// after the run.
    /// </summary>
    public interface IParamChanger
    {
        void RuntimeSetInitialParamValues();
        void OutputToCadModel();
        void SetVal(int index, double rv);
        void SetVal(int index, string s);
        void SetVal(int index, bool b);
        void SetLmiVal(int index, object obj);
        double Value(int index);
        string StringValue(int index);
        bool BooleanValue(int index);
        object LmiValue(int index);
        void Detach();
    }
}
