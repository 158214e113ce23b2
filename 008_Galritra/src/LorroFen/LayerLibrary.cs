using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LorroFen
{
    /// <summary>
    /// The user layer library: one XML file a layer in EcoProp.GalritraUserDefinedLayers. The
    /// root Layer element holds the layer's values, its Item elements the slots in order.
    /// </summary>
    public class LayerLibrary
    {
        private const string STR_Layer = "Layer";
        private const string STR_Item = "Item";
        private const string STR_Name = "Name";
        private const string STR_Type = "Type";
        private const string STR_Colour = "Colour";
        private const string STR_Active = "Active";
        private const string STR_Number = "Number";
        private const string STR_OnLeftSide = "OnLeftSide";
        private const string STR_IsonLeftScreen = "IsonLeftScreen";
        private const string STR_Xml = ".xml";

        /// <summary>
        /// Reads every layer in the library. After an import the files are read the same way.
        /// </summary>
        public List<LayerLibItem> FindCurrentLayers(bool fromImport)
        {
            List<LayerLibItem> layers = new List<LayerLibItem>();
            // A missing library folder means no layers, not an error.
            if (!Directory.Exists(EcoProp.GalritraUserDefinedLayers))
                return layers;

            // Every file is parsed; one malformed file throws and aborts the whole read.
            foreach (string file in Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers, "*" + STR_Xml))
                layers.Add(ReadLayer(file));

            return layers;
        }

        /// <summary>
        /// Saves the layer as a new file with the next free layer number.
        /// </summary>
        public void SaveLayer(LayerLibItem layer)
        {
            List<LayerLibItem> layers = FindCurrentLayers(false);
            // Max + 1, not Count + 1, so numbers freed by a delete are not reused. With numbers 1,
            // 2 and 5, the new layer gets 6 and file Layer6.xml.
            layer.Number = layers.Count == 0 ? 1 : layers.Max(l => l.Number) + 1;
            layer.FileName = Path.Combine(EcoProp.GalritraUserDefinedLayers, STR_Layer + layer.Number + STR_Xml);
            WriteLayer(layer);
        }

        /// <summary>
        /// Writes the layer over its own file.
        /// </summary>
        public void UpdateLayer(LayerLibItem layer)
        {
            // A layer with no file yet is treated as new and gets a number.
            if (string.IsNullOrEmpty(layer.FileName))
                SaveLayer(layer);
            else
                WriteLayer(layer);
        }

        /// <summary>
        /// Deletes the layers of that name; false if there was none.
        /// </summary>
        public bool DeleteLayer(string layerName)
        {
            // Names match exactly and case-sensitively. Every file with that name is deleted, not
            // only the first.
            List<LayerLibItem> named = FindCurrentLayers(false).FindAll(l => l.Name == layerName);
            foreach (LayerLibItem layer in named)
                File.Delete(layer.FileName);
            return named.Count > 0;
        }

        public void MakeLayerActive(string layerName)
        {
            SetActive(layerName, true);
        }

        public void MakeLayerDeActive(string layerName)
        {
            SetActive(layerName, false);
        }

        private void SetActive(string layerName, bool active)
        {
            // Rewrites every file carrying the name; no match means no change.
            foreach (LayerLibItem layer in FindCurrentLayers(false).FindAll(l => l.Name == layerName))
            {
                layer.Active = active;
                WriteLayer(layer);
            }
        }

        private static LayerLibItem ReadLayer(string file)
        {
            XElement root = XDocument.Load(file).Root;
            LayerLibItem layer = new LayerLibItem
            {
                Name = (string)root.Attribute(STR_Name),
                Type = (LayerLibItem.LayerType)(int)root.Attribute(STR_Type),
                Colour = (int)root.Attribute(STR_Colour),
                Active = (bool)root.Attribute(STR_Active),
                Number = (int)root.Attribute(STR_Number),
                IsonLeftSide = (bool?)root.Attribute(STR_OnLeftSide) ?? true,
                IsonLeftScreen = (bool?)root.Attribute(STR_IsonLeftScreen) ?? true,
                FileName = file
            };
            // Items keep their document order, which is the slot order.
            layer.LayeritemList = (from e in root.Elements(STR_Item)
                                   select new LayerLibItem.Libitem
                                   {
                                       Name = (string)e.Attribute(STR_Name),
                                       Type = (LayerLibItem.Libitem.Types)(int)e.Attribute(STR_Type),
                                       Number = (int)e.Attribute(STR_Number)
                                   }).ToList();
            return layer;
        }

        private static void WriteLayer(LayerLibItem layer)
        {
            // Lets the first save succeed when the library folder does not yet exist; it is a
            // no-op when it does.
            Directory.CreateDirectory(Path.GetDirectoryName(layer.FileName));
            // Overwrites the whole file, so the layer must carry its full item list.
            new XDocument(new XElement(STR_Layer,
                new XAttribute(STR_Name, layer.Name ?? string.Empty),
                new XAttribute(STR_Type, (int)layer.Type),
                new XAttribute(STR_Colour, layer.Colour),
                new XAttribute(STR_Active, layer.Active),
                new XAttribute(STR_Number, layer.Number),
                new XAttribute(STR_OnLeftSide, layer.IsonLeftSide),
                new XAttribute(STR_IsonLeftScreen, layer.IsonLeftScreen),
                from item in layer.LayeritemList
                select new XElement(STR_Item,
                    new XAttribute(STR_Type, (int)item.Type),
                    new XAttribute(STR_Name, item.Name ?? string.Empty),
                    new XAttribute(STR_Number, item.Number))))
                .Save(layer.FileName);
        }
    }
}
