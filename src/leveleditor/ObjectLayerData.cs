/*
 * A saved object layer. Its type string is fixed to LEMapLayerType.Object's name, and it starts
 * with an empty list of placed object instances.
 */
using System;
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    public class ObjectLayerData : LayerData
    {
        public List<ObjectInstanceData> ObjectData;

        public ObjectLayerData(string _name, int _renderLayer)
            : base(_name, LEMapLayerType.Object.ToString(), _renderLayer)
        {
            ObjectData = new List<ObjectInstanceData>();
        }
    }
}
