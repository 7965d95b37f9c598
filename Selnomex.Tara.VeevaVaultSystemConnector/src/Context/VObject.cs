/*
 * Holds a labelled object with its name, prefix and status, plus a list of id and name pairs kept
 * in VObjectData. All values are set once through the constructors and exposed only through getter
 * properties.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class VObject
    {
        private string _Label = null;
        private string _Name = null;
        private string _Prefix = null;
        private string _Status = null;

        private List<VObjectData> _DataList = new List<VObjectData>();

        public VObject(string label, string name, string prefix, string status, List<VObjectData> datalist)
        {
            this._Label = label;
            this._Name = name;
            this._Prefix = prefix;
            this._Status = status;
            // Keeps the caller's list itself in place of the empty default, so later changes on
            // either side are shared, and passing null leaves datalist null.
            this._DataList = datalist;
        }

        public string label
        {
            get { return _Label; }
        }

        public string name
        {
            get { return _Name; }
        }

        public string prefix
        {
            get { return _Prefix; }
        }

        public string status
        {
            get { return _Status; }
        }

        public List<VObjectData> datalist
        {
            get { return _DataList; }
        }
    }

    public class VObjectData
    {
        private string _Id = null;
        private string _Name = null;
        public VObjectData(string id, string name)
        {
            this._Id = id;
            this._Name = name;
        }

        public string id
        {
            get { return _Id; }
        }

        public string name
        {
            get { return _Name; }
        }
    }
}
