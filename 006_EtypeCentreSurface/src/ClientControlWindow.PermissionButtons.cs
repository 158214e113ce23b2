/*
 * Manages who may connect to the centre surface: a global mode of Any, None or List, and
 * per-client Accept, Reject and "remember" choices. Each handler keeps the Permission field and
 * the in-memory AllowMacList and RejectMacList in step with an XML file at macfilename. The file's
 * root Permissions element holds the global mode in its first attribute, plus AllowList and
 * RejectList children that each carry a MacAddress attribute. Before loading that file, handlers
 * run CheckMACFile, which deletes a file that won't parse, and then readMacList, which recreates a
 * default file and applies its mode. Every changed client is then published to subscribers through
 * the shared Clients state variable as MAC, name, type, status and IP joined by ␟. The visibility
 * handlers show the Accept and Reject buttons, and their bypass copies, according to the selection
 * and to ListBypass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;

using System.Xml;
using System.Windows.Media;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for ClientControlWindow.xaml
    /// </summary>

    public partial class ClientControlWindow : Window
    {
        /// <summary>
        /// Switches the global mode to Any, marks the Any button and the client border in lime,
        /// saves "Any" to the MAC file, and announces every listed client as Accepted. A user click
        /// while already in Any mode switches to List mode instead, so the button behaves as a
        /// toggle.
        /// </summary>
        private void AllowAnyBtn_Click(object sender, RoutedEventArgs e)
        {
            // The singleton Centre Surface DM
            CentreSurfaceDm csDm = CentreSurfaceDm.DM;

            // readMacList calls this handler with a null sender, which skips the toggle so the
            // file's mode is applied even when Permission already matches.
            if ((Permission == PermissionStates.Any) && (sender != null))
            {
                AllowListBtn_Click(null, null);
                return;
            }

            // ARGB with alpha 100 gives a partly transparent white, used for the two buttons that
            // are not the active mode.
            SolidColorBrush whiteshade = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            AllowAnyBtn.Background = Brushes.Lime;
            AllowListBtn.Background = whiteshade;
            AllowNoneBtn.Background = whiteshade;
            ClientsBorder.BorderBrush = Brushes.Lime;
            // ListBypass is shown in the Any and None modes and hidden in List mode; its
            // IsVisibleChanged handler copies the Accept and Reject visibility onto the bypass
            // buttons.
            ListBypass.Visibility = Visibility.Visible;

            try
            {
                // CheckMACFile runs only when the file exists because of short-circuiting. When it
                // fails it has already deleted the file, so readMacList rebuilds a default file
                // before the Load below. readMacList can itself call the mode handlers if the
                // file's mode differs from Permission.
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                // Loads into the AllowReject field, the document that readMacList also loads.
                AllowReject.Load(macfilename);
                // Modify the value of the Global Permission
                AllowReject.SelectSingleNode("Permissions").Attributes[0].InnerText = "Any";
                Permission = PermissionStates.Any;
                // Save the document to a file and auto-indent the output
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // XmlWriter.Create overwrites the whole file with the edited document, and Close
                // flushes it to disk.
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception exception)
            {
                // Failures are only written to the console; the client announcements below still
                // run.
                Console.WriteLine("Exception: " + exception.Message);
            }

            // The same state variable is reused for each client, and each NotifySubscriber sends
            // one record, so subscribers get one message per client. For example, MAC "aa", name
            // "n", type "t" and IP "ip" give "aa␟n␟t␟Accepted␟ip".
            foreach (Client client in Clients)
            {
                StateVars state;
                csDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Clients, out state);
                ((StateVarsString)state).Data = client.CMAC + "␟" + client.CName + "␟" + client.CType + "␟Accepted␟" + client.CIP;
                state.NotifySubscriber();
            }
        }
        /// <summary>
        /// Switches the global mode to None, mirroring AllowAnyBtn_Click with red highlights,
        /// "None" written to the file, and every listed client announced as Rejected. A user click
        /// while already in None mode falls back to List mode.
        /// </summary>
        private void AllowNoneBtn_Click(object sender, RoutedEventArgs e)
        {
            // The singleton Centre Surface DM
            CentreSurfaceDm csDm = CentreSurfaceDm.DM;

            // A null sender, as passed by readMacList, forces None even when it is already the
            // current mode.
            if ((Permission == PermissionStates.None) && (sender != null))
            {
                AllowListBtn_Click(null, null);
                return;
            }

            SolidColorBrush whiteshade = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            // A second white shade with a lower alpha (77) is used for the Any button, while the
            // List button gets the alpha-100 shade.
            SolidColorBrush whiteshade2 = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
            AllowAnyBtn.Background = whiteshade2;
            AllowListBtn.Background = whiteshade;
            AllowNoneBtn.Background = Brushes.Red;
            ClientsBorder.BorderBrush = Brushes.Red;
            ListBypass.Visibility = Visibility.Visible;

            try
            {
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                AllowReject.Load(macfilename);
                AllowReject.SelectSingleNode("Permissions").Attributes[0].InnerText = "None";
                // Permission is updated only after the load and the attribute edit succeed.
                Permission = PermissionStates.None;
                // Save the document to a file and auto-indent the output
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception: " + exception.Message);
            }

            // Every client currently in Clients is announced as Rejected, whatever its individual
            // CPermission.
            foreach (Client client in Clients)
            {
                StateVars state;
                csDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Clients, out state);
                ((StateVarsString)state).Data = client.CMAC + "␟" + client.CName + "␟" + client.CType + "␟Rejected␟" + client.CIP;
                state.NotifySubscriber();
            }
        }
        /// <summary>
        /// Switches the global mode to List, marks it in yellow, hides ListBypass and saves "List"
        /// to the file. Unlike Any and None there is no toggle; this is also the target that those
        /// two fall back to. It does not reload AllowMacList or RejectMacList; readMacList does
        /// that when it applies a List file.
        /// </summary>
        private void AllowListBtn_Click(object sender, RoutedEventArgs e)
        {
            // The singleton Centre Surface DM
            CentreSurfaceDm csDm = CentreSurfaceDm.DM;

            SolidColorBrush whiteshade = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            SolidColorBrush whiteshade2 = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
            AllowAnyBtn.Background = whiteshade2;
            AllowNoneBtn.Background = whiteshade;
            AllowListBtn.Background = Brushes.Yellow;
            ClientsBorder.BorderBrush = Brushes.Yellow;
            // Hiding ListBypass fires ListBypass_IsVisibleChanged, which hides both bypass
            // buttons.
            ListBypass.Visibility = Visibility.Hidden;

            try
            {
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                AllowReject.Load(macfilename);
                AllowReject.SelectSingleNode("Permissions").Attributes[0].InnerText = "List";
                Permission = PermissionStates.List;
                // Save the document to a file and auto-indent the output
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception: " + exception.Message);
            }

            // Only clients marked AlwaysReject are re-announced, as Rejected, so subscribers drop
            // them again under List mode. Other clients get no message here.
            foreach (Client client in Clients)
            {
                if (client.CPermission == PermissionStates.AlwaysReject)
                {
                    StateVars state;
                    csDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Clients, out state);
                    ((StateVarsString)state).Data = client.CMAC + "␟" + client.CName + "␟" + client.CType + "␟Rejected␟" + client.CIP;
                    state.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Accepts each selected client. A remembered client (IsAlways) becomes AlwaysAccept and
        /// gets an AllowList entry in memory and in the file, replacing any RejectList entry. A
        /// client that is not remembered loses any stored entry and becomes Accepted for now. Each
        /// client is then published and moved to the end of Clients.
        /// </summary>
        private void AcceptBtn_Click(object sender, RoutedEventArgs e)
        {
            // The singleton Centre Surface DM
            CentreSurfaceDm csDm = CentreSurfaceDm.DM;

            // SelectedItems is a live collection of the ListBox and holds the Client objects bound
            // to it.
            var selection = ClientList.SelectedItems;

            // The loop runs over a copy of the selection because it reorders Clients while it
            // goes.
            foreach (Client client in selection.Cast<Client>().ToList())
            {
                StateVars state;
                // The client is remembered and already in the allow list, so only its displayed
                // status changes and the file is left alone.
                if (client.IsAlways && AllowMacList.Contains(client.CMAC))
                {
                    // Already remembered; the AllowList entry is kept
                    client.CPermission = PermissionStates.AlwaysAccept;
                }
                else if (client.IsAlways && !AllowMacList.Contains(client.CMAC))
                {
                    // Update for display purpose
                    client.CPermission = PermissionStates.AlwaysAccept;

                    // The memory list is updated before the file is loaded. readMacList can clear
                    // and reload both MAC lists from the file when it applies a List mode that
                    // differs from Permission.
                    AllowMacList.Add(client.CMAC);
                    // This local document hides the AllowReject field, so these edits are written
                    // straight to the file without touching the shared document.
                    XmlDocument AllowReject = new XmlDocument();

                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    AllowReject.Load(macfilename);

                    // Remove from RejectList if it is there
                    if (RejectMacList.Contains(client.CMAC))
                    {
                        RejectMacList.Remove(client.CMAC);
                        // Any child of Permissions whose MacAddress matches is removed, whether it
                        // is an AllowList or a RejectList element.
                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute macattrib = node.Attributes["MacAddress"];
                                if (macattrib != null && macattrib.Value == client.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }
                    }

                    // Builds <AllowList MacAddress="..."/> for the client.
                    XmlNode newnode = AllowReject.CreateNode(System.Xml.XmlNodeType.Element, "AllowList", "");
                    XmlAttribute newattrib = AllowReject.CreateAttribute("MacAddress");
                    newattrib.Value = client.CMAC;
                    newnode.Attributes.Append(newattrib);
                    // Inserting after LastChild appends the element. When Permissions has no
                    // children, LastChild is null and InsertAfter puts the node first, so an empty
                    // root also works.
                    AllowReject.GetElementsByTagName("Permissions")[0].InsertAfter(newnode, AllowReject.GetElementsByTagName("Permissions")[0].LastChild);
                    // Save the document to a file and auto-indent the output
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    AllowReject.Save(writer);
                    writer.Close();
                }
                else
                {
                    // The client is not remembered. Any stored allow or reject entry is removed
                    // from memory and from the file, so the acceptance lasts only for this
                    // session.
                    if (AllowMacList.Contains(client.CMAC))
                    {
                        AllowMacList.Remove(client.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == client.CMAC)
                                {
                                    // The file is rewritten right after each matching node is
                                    // removed, inside the loop.
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);

                                    // Save the document to a file and auto-indent the output
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    AllowReject.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }
                    if (RejectMacList.Contains(client.CMAC))
                    {
                        RejectMacList.Remove(client.CMAC);
                        // A second fresh document is loaded, so it already contains the file saved
                        // by the allow-list removal above.
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == client.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);

                                    // Save the document to a file and auto-indent the output
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    AllowReject.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }

                    // Set last, so a client that was AlwaysAccept or AlwaysReject before is now
                    // shown as a plain Accepted.
                    client.CPermission = PermissionStates.Accepted;
                }
                // The status field is the enum name of CPermission. For example, a remembered
                // client gives "aa␟n␟t␟AlwaysAccept␟ip" and a one-off acceptance gives
                // "aa␟n␟t␟Accepted␟ip".
                csDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Clients, out state);
                ((StateVarsString)state).Data = client.CMAC + "␟" + client.CName + "␟" + client.CType + "␟" + client.CPermission + "␟" + client.CIP;
                state.NotifySubscriber();

                // Accepted clients move to the end of the list in the order they were processed.
                if (Clients.Contains(client))
                    Clients.Move(Clients.IndexOf(client), Clients.Count - 1);
            }
            // Clearing the selection fires ClientList_SelectionChanged, which hides the Accept and
            // Reject buttons again.
            ClientList.SelectedIndex = -1;
        }

        /// <summary>
        /// Rejects each selected client. A remembered client not yet in RejectMacList becomes
        /// AlwaysReject and gets a RejectList entry that replaces any AllowList entry; it stays in
        /// Clients and moves to the bottom. Every other client loses its allow entry, is set to
        /// Rejected and is removed from Clients once the loop ends.
        /// </summary>
        private void RejectBtn_Click(object sender, RoutedEventArgs e)
        {
            // The singleton Centre Surface DM
            CentreSurfaceDm csDm = CentreSurfaceDm.DM;

            var selection = ClientList.SelectedItems;

            // Removal is deferred to this list so that Clients does not shrink while the selection
            // is still being processed.
            List<Client> rejectedClients = new List<Client>();

            foreach (Client client in selection.Cast<Client>().ToList())
            {
                StateVars state;
                // A remembered client already in RejectMacList skips this branch. In the else
                // branch its RejectList entry is kept because of the IsAlways check, but it is
                // still set to Rejected and removed from Clients.
                if (client.IsAlways && !RejectMacList.Contains(client.CMAC))
                {
                    // Update for diplay purpose
                    client.CPermission = PermissionStates.AlwaysReject;

                    RejectMacList.Add(client.CMAC);
                    XmlDocument AllowReject = new XmlDocument();

                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    AllowReject.Load(macfilename);

                    // Remove from AllowList if it is there
                    if (AllowMacList.Contains(client.CMAC))
                    {
                        AllowMacList.Remove(client.CMAC);
                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute macattrib = node.Attributes["MacAddress"];
                                if (macattrib != null && macattrib.Value == client.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }
                    }

                    // Builds <RejectList MacAddress="..."/> and appends it to Permissions in the
                    // same way as the allow entry in AcceptBtn_Click.
                    XmlNode newnode = AllowReject.CreateNode(System.Xml.XmlNodeType.Element, "RejectList", "");
                    XmlAttribute newattrib = AllowReject.CreateAttribute("MacAddress");
                    newattrib.Value = client.CMAC;
                    newnode.Attributes.Append(newattrib);
                    AllowReject.GetElementsByTagName("Permissions")[0].InsertAfter(newnode, AllowReject.GetElementsByTagName("Permissions")[0].LastChild);
                    // Save the document to a file and auto-indent the output
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    AllowReject.Save(writer);
                    writer.Close();
                }
                else
                {
                    // For a one-off rejection, any stored reject entry is dropped, so the client
                    // is not rejected automatically next time.
                    if (RejectMacList.Contains(client.CMAC) && !client.IsAlways)
                    {
                        RejectMacList.Remove(client.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == client.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }

                        // Save the document to a file and auto-indent the output
                        XmlWriterSettings settings = new XmlWriterSettings();
                        // Unlike AcceptBtn_Click, this branch removes every matching node first
                        // and then saves the file once after the loop.
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        AllowReject.Save(writer);
                        writer.Close();
                    }
                    if (AllowMacList.Contains(client.CMAC))
                    {
                        AllowMacList.Remove(client.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == client.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }

                        // Save the document to a file and auto-indent the output
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        AllowReject.Save(writer);
                        writer.Close();
                    }
                    // Set after the list edits, so the status published below is plain Rejected,
                    // for example "aa␟n␟t␟Rejected␟ip".
                    client.CPermission = PermissionStates.Rejected;
                    rejectedClients.Add(client);
                }
                csDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Clients, out state);
                ((StateVarsString)state).Data = client.CMAC + "␟" + client.CName + "␟" + client.CType + "␟" + client.CPermission + "␟" + client.CIP;
                state.NotifySubscriber();

                // Keeps rejected clients at the bottom since IsAlways means client appear everytime
                if (Clients.Contains(client) && client.CPermission == PermissionStates.AlwaysReject)
                    Clients.Move(Clients.IndexOf(client), Clients.Count - 1);
            }

            // Removes the plain-rejected clients from the bound collection, which takes them out
            // of ClientList.
            foreach (Client rejClient in rejectedClients)
                Clients.Remove(rejClient);

            // Clears the selection so the Accept and Reject buttons are hidden.
            ClientList.SelectedIndex = -1;
        }

        /// <summary>
        /// Creates a default MAC file when none exists. It then loads the file into the AllowReject
        /// field and applies its global mode through the matching mode handler. In List mode it
        /// also reloads AllowMacList and RejectMacList from the file's entries.
        /// </summary>
        public void readMacList()
        {
            if (!File.Exists(macfilename))
            {
                // The directory is built from the root of the drive that holds the system
                // directory (for example "C:\") combined with ParentDirLocation, and it is created
                // if missing.
                DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);
                string path = string.Format("{0}", Path.Combine(di.Root.Name, LorroFen.EcoProp.ParentDirLocation));

                if (!Directory.Exists(path))
                    di = Directory.CreateDirectory(path);

                // Create the XmlDocument.
                XmlDocument doc = new XmlDocument();

                // Create the XML Declaration, and append it to XML document
                XmlNode declaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(declaration);

                // Create the root element
                XmlNode root = doc.CreateNode(System.Xml.XmlNodeType.Element, "Permissions", "");
                // A new file starts with Allow="List" and no entries.
                XmlAttribute attribute = doc.CreateAttribute("Allow");
                attribute.Value = "List";
                // Because Permission is set to List here, the List case below sees no change and
                // leaves the in-memory MAC lists as they are.
                Permission = PermissionStates.List;
                root.Attributes.Append(attribute);
                doc.AppendChild(root);

                // Save the document to a file and auto-indent the output
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                doc.Save(writer);
                writer.Close();
            }

            try
            {
                // Loads into the shared field, which the mode handlers then load again and save.
                AllowReject.Load(macfilename);
                string allow = AllowReject.SelectSingleNode("Permissions").Attributes[0].InnerText;
                // The mode handlers are called with null arguments, so their toggle check is
                // skipped. Because the file now exists and parses, they load and save it again
                // without coming back into this method.
                switch (allow)
                {
                    case "None":
                        // This case compares against Any, so AllowNoneBtn_Click runs whenever
                        // Permission is not Any.
                        if (Permission != PermissionStates.Any)
                        {
                            AllowNoneBtn_Click(null, null);
                            Permission = PermissionStates.None;
                        }
                        break;
                    case "Any":
                        if (Permission != PermissionStates.Any)
                        {
                            AllowAnyBtn_Click(null, null);
                            Permission = PermissionStates.Any;
                        }
                        break;
                    case "List":
                        if (Permission != PermissionStates.List)
                        {
                            // Needed to set button (aesthetically)
                            AllowListBtn_Click(null, null);
                            Permission = PermissionStates.List;
                            // Only the List case refreshes the MAC lists; Any and None leave them
                            // unchanged.
                            XmlNodeList allowlist =
                              AllowReject.SelectSingleNode("Permissions").SelectNodes("AllowList");
                            XmlNodeList rejectlist =
                              AllowReject.SelectSingleNode("Permissions").SelectNodes("RejectList");
                            // Both lists are cleared before refilling, so entries removed from the
                            // file don't linger in memory.
                            AllowMacList.Clear();
                            RejectMacList.Clear();
                            foreach (XmlNode tr in allowlist)
                            {
                                // An AllowList or RejectList element without a MacAddress
                                // attribute throws here. The catch below then stops the load,
                                // leaving the lists partly filled.
                                AllowMacList.Add(tr.Attributes["MacAddress"].Value);
                            }
                            foreach (XmlNode tr in rejectlist)
                            {
                                RejectMacList.Add(tr.Attributes["MacAddress"].Value);
                            }
                        }
                        break;
                    default:
                        // An unknown mode string changes nothing; Permission and the buttons keep
                        // their current state.
                        Console.WriteLine("Invalid MACList file (Global permission)");
                        break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("MACList Exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Returns true when the file parses as XML. On an XmlException it logs the error, deletes
        /// the file and returns false, so callers go on to readMacList, which writes a fresh
        /// default file. Other exceptions, such as I/O errors, are not caught here. The parameter
        /// shares its name with the macfilename field and hides it inside this method.
        /// </summary>
        private bool CheckMACFile(string macfilename)
        {
            bool retVal = false;
            XmlDocument tempdoc = new XmlDocument();
            try
            {
                tempdoc.Load(macfilename);
                retVal = true;
            }
            catch (XmlException exception)
            {
                Logger.Write("Deleting MAC List XML file because it appears to be corrupted, XML Load message was: " + exception.ToString());
                File.Delete(macfilename);
            }
            return retVal;
        }
        private void ClientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1 means nothing is selected.
            if (ClientList.SelectedIndex == -1)
            {
                AcceptBtn.Visibility = Visibility.Hidden;
                RejectBtn.Visibility = Visibility.Hidden;
            }
            else
            {
                // Changing these visibilities fires the IsVisibleChanged handlers, which update
                // the bypass buttons.
                AcceptBtn.Visibility = Visibility.Visible;
                RejectBtn.Visibility = Visibility.Visible;
            }

        }

        private void ListBypass_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While ListBypass is visible (Any and None modes), the bypass buttons copy the
            // current Accept and Reject visibility; otherwise both are hidden.
            if (ListBypass.IsVisible)
            {
                AcceptBtnBypass.Visibility = AcceptBtn.Visibility;
                RejectBtnBypass.Visibility = RejectBtn.Visibility;
            }
            else
            {
                AcceptBtnBypass.Visibility = Visibility.Hidden;
                RejectBtnBypass.Visibility = Visibility.Hidden;
            }
        }

        private void AcceptBtn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tests RejectBtn rather than AcceptBtn. Since ClientList_SelectionChanged always sets
            // both buttons together, the result is the same as in RejectBtn_IsVisibleChanged.
            if (RejectBtn.IsVisible)
            {
                AcceptBtnBypass.Visibility = ListBypass.Visibility;
                RejectBtnBypass.Visibility = ListBypass.Visibility;
            }
            else
            {
                AcceptBtnBypass.Visibility = Visibility.Hidden;
                RejectBtnBypass.Visibility = Visibility.Hidden;
            }
        }

        private void RejectBtn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (RejectBtn.IsVisible)
            {
                // The bypass buttons take ListBypass's visibility, so they appear only when a
                // client is selected and the mode is Any or None.
                AcceptBtnBypass.Visibility = ListBypass.Visibility;
                RejectBtnBypass.Visibility = ListBypass.Visibility;
            }
            else
            {
                AcceptBtnBypass.Visibility = Visibility.Hidden;
                RejectBtnBypass.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Toggles whether a client is remembered, from the checkbox in its list row. Turning it
        /// off demotes AlwaysAccept to Accepted, or AlwaysReject to Pending, and removes the stored
        /// entries. Turning it on promotes only an Accepted client to AlwaysAccept and stores an
        /// AllowList entry.
        /// </summary>
        private void RememberMe_Click(object sender, RoutedEventArgs e)
        {
            // Gets the corresponding data context (Client) for specific checkbox that was checked.
            Client c = (sender as FrameworkElement).DataContext as Client;

            // Adding the row's client to the selection fires SelectionChanged, which shows the
            // Accept and Reject buttons. This lets the user confirm the new choice on that client.
            ClientList.SelectedItems.Add(Clients[Clients.IndexOf(c)]);

            if (c.IsAlways)
            {
                // Set permission if the client was always accepted back to accepted, or always rejected back to pending.
                c.IsAlways = false;

                // A client whose IsAlways was on but whose status is neither AlwaysAccept nor
                // AlwaysReject only has IsAlways cleared, and the file is not touched.
                if (c.CPermission == PermissionStates.AlwaysAccept)
                {
                    // Update for display purposes
                    c.CPermission = PermissionStates.Accepted;

                    // The file is rewritten right after each matching node is removed.
                    if (AllowMacList.Contains(c.CMAC))
                    {
                        AllowMacList.Remove(c.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == c.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);

                                    // Save the document to a file and auto-indent the output
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    AllowReject.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }
                }
                else if (c.CPermission == PermissionStates.AlwaysReject)
                {
                    // Update for display purposes
                    c.CPermission = PermissionStates.Pending;

                    // For AlwaysReject, entries in both MAC lists are removed from memory and from
                    // the file, and the client goes back to Pending, awaiting a new decision.
                    if (RejectMacList.Contains(c.CMAC))
                    {
                        RejectMacList.Remove(c.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == c.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }

                        // Save the document to a file and auto-indent the output
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        AllowReject.Save(writer);
                        writer.Close();
                    }
                    if (AllowMacList.Contains(c.CMAC))
                    {
                        AllowMacList.Remove(c.CMAC);
                        XmlDocument AllowReject = new XmlDocument();

                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        AllowReject.Load(macfilename);

                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute attribute = node.Attributes["MacAddress"];
                                if (attribute != null && attribute.Value == c.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }

                        // Save the document to a file and auto-indent the output
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        AllowReject.Save(writer);
                        writer.Close();
                    }
                    // Update for display purpose
                    c.CPermission = PermissionStates.Pending;
                }
            }
            else
            {
                // Set permission if the client was accepted back to always accepted
                c.IsAlways = true;

                // Only an Accepted client is stored right away. A Pending or Rejected client just
                // gets IsAlways set, and its entry is written on the next Accept or Reject click
                // through the remembered branches of those handlers.
                if (c.CPermission == PermissionStates.Accepted)
                {
                    // Update for display purpose
                    c.CPermission = PermissionStates.AlwaysAccept;

                    XmlDocument AllowReject = new XmlDocument();

                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    AllowReject.Load(macfilename);

                    // Added without a Contains check, unlike the branch in AcceptBtn_Click that
                    // tests it first.
                    AllowMacList.Add(c.CMAC);

                    // Remove from RejectList if it is there
                    if (RejectMacList.Contains(c.CMAC))
                    {
                        RejectMacList.Remove(c.CMAC);
                        foreach (XmlNode node in AllowReject.GetElementsByTagName("Permissions")[0])
                        {
                            if (node.Attributes != null)
                            {
                                XmlAttribute macattrib = node.Attributes["MacAddress"];
                                if (macattrib != null && macattrib.Value == c.CMAC)
                                {
                                    AllowReject.GetElementsByTagName("Permissions")[0].RemoveChild(node);
                                }
                            }
                        }
                    }

                    XmlNode newnode = AllowReject.CreateNode(System.Xml.XmlNodeType.Element, "AllowList", "");
                    XmlAttribute newattrib = AllowReject.CreateAttribute("MacAddress");
                    newattrib.Value = c.CMAC;
                    newnode.Attributes.Append(newattrib);
                    // Same pattern as AcceptBtn_Click: any RejectList entry is replaced by an
                    // appended AllowList element, then the file is saved.
                    AllowReject.GetElementsByTagName("Permissions")[0].InsertAfter(newnode, AllowReject.GetElementsByTagName("Permissions")[0].LastChild);
                    // Save the document to a file and auto-indent the output
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    AllowReject.Save(writer);
                    writer.Close();
                }
            }
        }

        private void window_Activated(object sender, EventArgs e)
        {
            // Each time this window gains focus, it is registered with the main menu's back-window
            // list, the menu display flag is set, and the hardware switches are refreshed.
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        // Dumps the key so that it doesn't try to go to the screen house
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Setting Handled stops the key event from reaching other handlers along the route.
            e.Handled = true;
            Key absorbKey = e.Key;
        }
    }
}
