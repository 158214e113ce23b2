using System.Collections.Generic;
using System.Linq;

namespace LorroFen
{
    /// <summary>
    /// A user defined layer: its name, kind, colour and screen, and the strip held in each slot.
    /// </summary>
    public class LayerLibItem
    {
        /// <summary>
        /// The slots a new layer starts with, one a strip of the multi channel view.
        /// </summary>
        private const int LayerSlots = 16;

        /// <summary>
        /// Stored as numbers in the layer files. The centre surface marks a layer's button with
        /// the first letter of its type's name, and takes "M" for the master layers.
        /// </summary>
        public enum LayerType
        {
            MASTER_LAYER = 0,
            COM_LAYER = 1
        }

        /// <summary>
        /// The strip in one slot of a layer.
        /// </summary>
        public class Libitem
        {
            /// <summary>
            /// Stored as numbers in the layer files; Empty ends a layer.
            /// </summary>
            public enum Types
            {
                InputChannel = 0,
                OutputChannel = 1,
                VCASetup = 2,
                Monitor = 3,
                Empty = 4,
                MasterChannel = 5
            }

            public string Name { get; set; }
            public Types Type { get; set; }
            public int Number { get; set; }
            /// <summary>
            /// The channel the item maps to on this console; set when the layer is built.
            /// </summary>
            public int RealNumber { get; set; }
        }

        public LayerLibItem()
        {
            LayeritemList = Enumerable.Range(0, LayerSlots).Select(i => new Libitem { Name = string.Empty, Type = Libitem.Types.Empty }).ToList();
        }

        public string Name { get; set; }
        public LayerType Type { get; set; }
        public int Colour { get; set; }
        public bool Active { get; set; }
        public int Number { get; set; }
        public bool IsonLeftSide { get; set; }
        public bool IsonLeftScreen { get; set; }
        /// <summary>
        /// The layer's file in the user layer folder; set once the layer is saved.
        /// </summary>
        public string FileName { get; set; }
        public List<Libitem> LayeritemList { get; set; }
    }
}
