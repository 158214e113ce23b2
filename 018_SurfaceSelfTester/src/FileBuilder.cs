/*
 * Gathers XML elements in a public list and packs them into numbered entries, emptying the list
 * each time. An XDocument is read by load and written to fileName by save, so load must run before
 * save.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System;

namespace SurfaceSelfTester {
    public class FileBuilder {
        private XDocument document;
        public string fileName;
        public bool read = false;

        private int testCounter = 0;
        public List<XElement> elements = new List<XElement>();

        public FileBuilder() {
        }

		 public void save() {
			document.Save(fileName);
		 }

        public void load(string file) {
            document = XDocument.Load(file);
        }

        public void addElement( XElement testData ) {
            elements.Add( testData );
        }

        public XElement buildEntry() {
            // The counter is per instance, so the first entry is named Test0 and the next Test1.
            XElement rootTest = new XElement("Test" + testCounter);
            testCounter++;


            foreach(XElement test in elements) {
                rootTest.Add(test);
            }

            clearElements();

			 return rootTest;
        }

        public string getHardwareSetting( int elementNumber, string setting ) {
            // The child's full XML text is returned, or an empty string if no child has that name.
            return Convert.ToString( elements[ elementNumber ].Element( setting ) );
        }

        public void clearElements() {
            elements.Clear();
        }
    }
}
