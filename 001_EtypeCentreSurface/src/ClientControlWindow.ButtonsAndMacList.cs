using Galritra.Data;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for ClientControlWindow.xaml
    /// </summary>
    public partial class ClientControlWindow : Window, INotifyPropertyChanged
    {
        private void AllowAnyBtn_Click(object sender, RoutedEventArgs e)
        {
            // A null sender means the call comes from readMacList restoring the saved setting, so
            // the redirect to list mode is skipped. When the operator clicks while Permission
            // still holds its default value, the list mode is applied instead and nothing is
            // written as "Any".
            if (Permission == default(PermissionStates) && sender != null)
            {
                //trying to accept all devices when list function still partially working
                AllowListBtn_Click(null, null);
                return;
            }

            SolidColorBrush deactiveBrush = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            AllowListBtn.Background = deactiveBrush;
            AllowNoneBtn.Background = deactiveBrush;
            AllowAnyBtn.Background = Brushes.Lime;
            ClientsBorder.BorderBrush = Brushes.Lime;
            ListBypass.Visibility = Visibility.Visible;

            //change the global permission setting and save in xml file
            try
            {
                // If the file is missing, readMacList creates it, and CheckMACFile deletes an
                // unreadable one first. Either way a loadable file exists before Load, so a
                // corrupt file is replaced by a fresh List default rather than failing every time.
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                AllowReject.Load(macfilename);
                XmlNode xn = AllowReject.SelectSingleNode("Permissions");
                // Attributes[0] is taken to be the Allow attribute that readMacList writes first.
                // Reordering the attributes in the file would change a different one.
                xn.Attributes[0].InnerText = "Any";
                // Permission is set only after the node edit succeeds. If any step throws, the
                // buttons are already recoloured but the stored and in-memory setting stay
                // unchanged.
                Permission = PermissionStates.Any;

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The writer is closed only on success. An exception during Save leaves the file
                // handle open until it is collected.
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            //change devices to accepted in list
            foreach (Client c in Clients)
            {
                StateVars perm;
                // Every client reuses the same state variable, so each assignment replaces the
                // last one. NotifySubscriber must run inside the loop, otherwise only the final
                // client would be sent.
                CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, out perm);
                (perm as StateVarsString).Data = c.CMAC + "␟" + c.CName + "␟" + c.CType + "␟" + "Accepted" + "␟" + c.CIP;
                perm.NotifySubscriber();
            }
        }

        private void AllowNoneBtn_Click(object sender, RoutedEventArgs e)
        {
            // A null sender marks a call from readMacList, which must apply None even when
            // Permission already says None. An operator click while already in None redirects to
            // list mode instead of applying None again.
            if (Permission == PermissionStates.None && sender != null)
            {
                //trying to reject all devices when list function still partially working
                AllowListBtn_Click(null, null);
                return;
            }

            SolidColorBrush deactiveBrush = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            SolidColorBrush deactiveBrush2 = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
            AllowAnyBtn.Background = deactiveBrush2;
            AllowListBtn.Background = deactiveBrush;
            AllowNoneBtn.Background = Brushes.Red;
            ClientsBorder.BorderBrush = Brushes.Red;
            ListBypass.Visibility = Visibility.Visible;

            //change the global permission setting and save in xml file
            try
            {
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                AllowReject.Load(macfilename);
                XmlNode xn = AllowReject.SelectSingleNode("Permissions");
                xn.Attributes[0].InnerText = "None";
                Permission = PermissionStates.None;

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            //change devices to rejected in list
            foreach (Client c in Clients)
            {
                StateVars perm;
                CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, out perm);
                (perm as StateVarsString).Data = c.CMAC + "␟" + c.CName + "␟" + c.CType + "␟" + "Rejected" + "␟" + c.CIP;
                perm.NotifySubscriber();
            }
        }

        private void AllowListBtn_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush deactiveBrush = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            SolidColorBrush deactiveBrush2 = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
            AllowAnyBtn.Background = deactiveBrush2;
            AllowNoneBtn.Background = deactiveBrush;
            AllowListBtn.Background = Brushes.Yellow;
            ClientsBorder.BorderBrush = Brushes.Yellow;
            ListBypass.Visibility = Visibility.Hidden;

            //change the global permission setting and save in xml file
            try
            {
                if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                    readMacList();
                AllowReject.Load(macfilename);
                XmlNode xn = AllowReject.SelectSingleNode("Permissions");
                xn.Attributes[0].InnerText = "List";
                Permission = PermissionStates.List;

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                AllowReject.Save(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            //send always rejected devices as rejected
            foreach (Client c in Clients)
            {
                // In list mode only permanent rejections are re-sent. Other clients keep whatever
                // decision they already had on the remote side.
                if (c.CPermission == PermissionStates.AlwaysReject)
                {
                    StateVars perm;
                    CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, out perm);
                    (perm as StateVarsString).Data = c.CMAC + "␟" + c.CName + "␟" + c.CType + "␟" + "Rejected" + "␟" + c.CIP;
                    perm.NotifySubscriber();
                }
            }
        }

        private void AcceptBtn_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied to a list first because Clients.Move below reorders the
            // bound collection. That changes SelectedItems while it is being walked.
            foreach (Client c in ClientList.SelectedItems.Cast<Client>().ToList())
            {
                // Ticking "always" on a client not yet permanently allowed makes it permanent.
                // Clients that are already permanent, or not ticked, fall to the else branch.
                // There an unticked client loses any permanent entry and gets a plain Accepted,
                // while a ticked one keeps its permanent allow.
                if (c.IsAlways && !AllowMacList.Contains(c.CMAC))
                {
                    c.CPermission = PermissionStates.AlwaysAccept;
                    AllowMacList.Add(c.CMAC);

                    XmlDocument xmldoc = new XmlDocument();
                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    xmldoc.Load(macfilename);

                    //make sure that it is not on the RejectMacList already
                    if (RejectMacList.Contains(c.CMAC))
                    {
                        RejectMacList.Remove(c.CMAC);

                        // A MAC may appear only once in the file across AllowList and RejectList.
                        // Its reject entry is removed here before the allow entry is added.
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        // Removing a child while a foreach walks the same parent can end the walk
                        // early. After one match, later duplicate entries for the same MAC may
                        // stay in the file.
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                    }

                    XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "AllowList", "");
                    XmlAttribute xatr = xmldoc.CreateAttribute("MacAddress");
                    xatr.Value = c.CMAC;
                    node.Attributes.Append(xatr);
                    // The new entry goes last under Permissions. Order has no meaning on load,
                    // because both lists are read by tag name.
                    xmldoc.GetElementsByTagName("Permissions")[0].InsertAfter(node, xmldoc.GetElementsByTagName("Permissions")[0].LastChild);

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    xmldoc.Save(writer);
                    writer.Close();
                }
                else
                {
                    //if client is already an always accept, switch to normal accept and remove from xml
                    if (AllowMacList.Contains(c.CMAC) && !c.IsAlways)
                    {
                        AllowMacList.Remove(c.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        // Here the file is rewritten inside the loop once per matching node, not
                        // once after the loop.
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    xmldoc.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }
                    //if client is already an always reject, switch to normal accept and remove from xml
                    if (RejectMacList.Contains(c.CMAC))
                    {
                        RejectMacList.Remove(c.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    xmldoc.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }
                    // The client ends as a one-time Accepted, unless it stays permanently allowed.
                    c.CPermission = AllowMacList.Contains(c.CMAC) ? PermissionStates.AlwaysAccept : PermissionStates.Accepted;
                }

                StateVars perm;
                CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, out perm);
                (perm as StateVarsString).Data = c.CMAC + "␟" + c.CName + "␟" + c.CType + "␟" + c.CPermission + "␟" + c.CIP;
                perm.NotifySubscriber();

                // A selected item may already be gone from Clients. Skipping it avoids IndexOf
                // returning -1 and Move throwing.
                if (!Clients.Contains(c))
                    continue;

                // Decided clients move to the end, so undecided ones stay at the top of the list.
                Clients.Move(Clients.IndexOf(c), Clients.Count - 1);
            }

            // Clearing the selection hides Accept/Reject through ClientList_SelectionChanged.
            ClientList.SelectedIndex = -1;
        }

        private void RejectBtn_Click(object sender, RoutedEventArgs e)
        {
            // Removals are collected and applied after the loop, so Clients is not shrunk while
            // its items are still being handled.
            List<Client> LClient = new List<Client>();
            foreach (Client c in ClientList.SelectedItems.Cast<Client>().ToList())
            {
                if (c.IsAlways && !RejectMacList.Contains(c.CMAC))
                {
                    c.CPermission = PermissionStates.AlwaysReject;
                    RejectMacList.Add(c.CMAC);

                    XmlDocument xmldoc = new XmlDocument();
                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    xmldoc.Load(macfilename);

                    //make sure that it is not on the AcceptMacList already
                    if (AllowMacList.Contains(c.CMAC))
                    {
                        AllowMacList.Remove(c.CMAC);

                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                    }

                    XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "RejectList", "");
                    XmlAttribute xatr = xmldoc.CreateAttribute("MacAddress");
                    xatr.Value = c.CMAC;
                    node.Attributes.Append(xatr);
                    xmldoc.GetElementsByTagName("Permissions")[0].InsertAfter(node, xmldoc.GetElementsByTagName("Permissions")[0].LastChild);

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    xmldoc.Save(writer);
                    writer.Close();
                }
                else
                {
                    //if client is already an always reject, switch to normal reject and remove from xml
                    if (RejectMacList.Contains(c.CMAC) && !c.IsAlways)
                    {
                        RejectMacList.Remove(c.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        xmldoc.Save(writer);
                        writer.Close();
                    }

                    //if client is already an always accept, switch to normal reject and remove from xml
                    if (AllowMacList.Contains(c.CMAC))
                    {
                        AllowMacList.Remove(c.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == c.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        xmldoc.Save(writer);
                        writer.Close();
                    }

                    // One-time rejects are removed from the view below. Permanent rejects stay and
                    // move to the bottom so they can be undone.
                    c.CPermission = PermissionStates.Rejected;
                    LClient.Add(c);
                }

                StateVars perm;
                CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, out perm);
                (perm as StateVarsString).Data = c.CMAC + "␟" + c.CName + "␟" + c.CType + "␟" + c.CPermission + "␟" + c.CIP;
                perm.NotifySubscriber();

                if (!Clients.Contains(c))
                    continue;

                // Only permanent rejects are moved. One-time rejects are in LClient and are
                // removed after the loop.
                if (c.CPermission == PermissionStates.AlwaysReject)
                    Clients.Move(Clients.IndexOf(c), Clients.Count - 1);
            }

            foreach (Client dlt in LClient)
                Clients.Remove(dlt);

            ClientList.SelectedIndex = -1;
        }

        /// <summary>
        /// This makes sure the permissions file exists, then applies its global setting and, in
        /// list mode, loads the MAC lists. A new file starts as Allow="List" with no entries.
        /// </summary>
        public void readMacList()
        {
            if (!File.Exists(macfilename))
            {
                //Get the directory info
                DirectoryInfo systemDrive = new DirectoryInfo(Environment.SystemDirectory);
                // The folder sits at the root of the drive that holds the system directory, joined
                // with EcoProp.ParentDirLocation.
                string path = string.Format("{0}", Path.Combine(systemDrive.Root.Name, EcoProp.ParentDirLocation));
                if (!Directory.Exists(path))
                    systemDrive = Directory.CreateDirectory(path);

                //No MAC file exists, create a new one with permission set to list
                XmlDocument doc = new XmlDocument();
                XmlNode declaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(declaration);
                XmlNode root = doc.CreateNode(XmlNodeType.Element, "Permissions", "");
                XmlAttribute xatr = doc.CreateAttribute("Allow");
                xatr.Value = "List";
                // Setting Permission to List here makes the switch below skip the List case. So a
                // freshly created file does not call AllowListBtn_Click and does not load the
                // empty lists.
                Permission = PermissionStates.List;
                root.Attributes.Append(xatr);
                doc.AppendChild(root);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlWriter writer = XmlWriter.Create(macfilename, settings);
                doc.Save(writer);
                writer.Close();
            }

            try
            {
                AllowReject.Load(macfilename);
                //read in the permission setting
                switch (AllowReject.SelectSingleNode("Permissions").Attributes[0].InnerText)
                {
                    //reject all devices with devices managed based on MAC lists
                    case "None":
                        // The handler is skipped only while Permission is Any. Permission starts
                        // as None, so on first load the stored value is applied; the null sender
                        // keeps the Any/None handlers from redirecting to list mode.
                        if (Permission != default(PermissionStates))
                        {
                            AllowNoneBtn_Click(null, null);
                            Permission = PermissionStates.None;
                        }
                        break;

                    //accept all devices
                    case "Any":
                        if (Permission != default(PermissionStates))
                        {
                            AllowAnyBtn_Click(null, null);
                            Permission = PermissionStates.Any;
                        }
                        break;

                    case "List":
                        // List mode reloads both MAC lists only when Permission changes to List.
                        // While already in List mode the in-memory lists are kept and not re-read
                        // from the file.
                        if (Permission != PermissionStates.List)
                        {
                            AllowListBtn_Click(null, null);
                            Permission = PermissionStates.List;

                            //load the mac lists into memory
                            XmlNodeList allowNodes = AllowReject.SelectSingleNode("Permissions").SelectNodes("AllowList");
                            XmlNodeList rejectNodes = AllowReject.SelectSingleNode("Permissions").SelectNodes("RejectList");
                            AllowMacList.Clear();
                            RejectMacList.Clear();
                            foreach (XmlNode xn in allowNodes)
                                AllowMacList.Add(xn.Attributes["MacAddress"].Value);
                            foreach (XmlNode xn in rejectNodes)
                                RejectMacList.Add(xn.Attributes["MacAddress"].Value);
                        }
                        break;

                    //invalid xml file layout
                    default:
                        // An unknown value changes nothing. The buttons and Permission keep their
                        // previous state.
                        Console.WriteLine("Invalid MACList file (Global permission)");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("MACList Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// This returns true only if the file parses as XML. On an XmlException the file is
        /// deleted, so the caller's readMacList rebuilds it. Other errors, such as I/O errors, are
        /// not caught and pass to the caller.
        /// </summary>
        private bool CheckMACFile(string macfilename)
        {
            bool isValid = false;
            try
            {
                XmlDocument tempXD = new XmlDocument();
                tempXD.Load(macfilename);
                isValid = true;
            }
            catch (XmlException e)
            {
                Logger.Write("Deleting MAC List XML file because it appears to be corrupted, XML Load message was: " + e.ToString());
                File.Delete(macfilename);
            }
            return isValid;
        }

        //if no selection for any or accept buttons is displayed
        private void ClientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //show only the selection btns has valid devices selected
            if (ClientList.SelectedIndex == -1)
            {
                AcceptBtn.Visibility = Visibility.Hidden;
                RejectBtn.Visibility = Visibility.Hidden;
            }
            else
            {
                AcceptBtn.Visibility = Visibility.Visible;
                RejectBtn.Visibility = Visibility.Visible;
            }
        }

        //if accept all devices are ebing displayed
        private void ListBypass_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //only mirror displaying the extra accept btn if the list elements don't display the btns
            if (ListBypass.IsVisible)
            {
                // The bypass buttons copy the list buttons only while ListBypass shows, that is in
                // Any and None modes. In List mode they are hidden.
                AcceptBtnBypass.Visibility = AcceptBtn.Visibility;
                RejectBtnBypass.Visibility = RejectBtn.Visibility;
            }
            else
            {
                AcceptBtnBypass.Visibility = Visibility.Hidden;
                RejectBtnBypass.Visibility = Visibility.Hidden;
            }
        }

        //if selection for accept btn is changed, mirror it for bypass btn
        private void AcceptBtn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //only mirror displaying the extra accept btn if the list elements don't display the btns
            if (RejectBtn.IsVisible)
            {
                // This checks RejectBtn, not AcceptBtn. The two are always shown and hidden
                // together in ClientList_SelectionChanged, so they agree.
                AcceptBtnBypass.Visibility = ListBypass.Visibility;
                RejectBtnBypass.Visibility = ListBypass.Visibility;
            }
            else
            {
                AcceptBtnBypass.Visibility = Visibility.Hidden;
                RejectBtnBypass.Visibility = Visibility.Hidden;
            }
        }

        //if selection for reject btn is changed, mirror it for bypass btn
        private void RejectBtn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //only mirror displaying the extra accept btn if the list elements don't display the btns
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

        private void RememberMe_Click(object sender, RoutedEventArgs e)
        {
            Client remClicked = (sender as FrameworkElement).DataContext as Client;//retrieving the data from the window element
            // The clicked client is added to the selection, so the Accept/Reject buttons appear
            // and act on it.
            ClientList.SelectedItems.Add(Clients[Clients.IndexOf(remClicked)]);//as we had to click the rmbr button to set this as checked, highlight it

            //flip always state
            if (remClicked.IsAlways) //flip off/on
            {
                remClicked.IsAlways = false;//toggling red rmbr btn
                // Turning "always" off only moves a permanent client down to a one-time state.
                // Other states are left as they are.
                if (remClicked.CPermission == PermissionStates.AlwaysAccept)//if previously always accepted before disabling
                {
                    remClicked.CPermission = PermissionStates.Accepted;//change because now its not always accepted

                    if (AllowMacList.Contains(remClicked.CMAC))//make sure that is not on the AcceptMacList already
                    {
                        AllowMacList.Remove(remClicked.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == remClicked.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                    XmlWriterSettings settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                                    xmldoc.Save(writer);
                                    writer.Close();
                                }
                            }
                        }
                    }

                }//if previously always accepted before disabling
                
                else if (remClicked.CPermission == PermissionStates.AlwaysReject)//if previously always rejected before disabling
                {
                    // A former permanent reject becomes Pending, not Rejected, so the operator
                    // must decide again.
                    remClicked.CPermission = PermissionStates.Pending;//change because now its not always rejected

                    if (RejectMacList.Contains(remClicked.CMAC))//make sure it is not on the RejectMacList already
                    {
                        RejectMacList.Remove(remClicked.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == remClicked.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        xmldoc.Save(writer);
                        writer.Close();
                    }
                    // The MAC is also cleared from the allow list, so no stale permanent allow is
                    // left behind.
                    if (AllowMacList.Contains(remClicked.CMAC))//if this mac is also in the accept for some reason
                    {
                        AllowMacList.Remove(remClicked.CMAC);

                        XmlDocument xmldoc = new XmlDocument();
                        if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                            readMacList();
                        xmldoc.Load(macfilename);//open the XML file
                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value of mac
                                if (macAddress != null && macAddress.Value == remClicked.CMAC)
                                {
                                    // remove targetted mac
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(macfilename, settings);
                        xmldoc.Save(writer);//save the mod version of the mac list
                        writer.Close();
                    }
                    remClicked.CPermission = PermissionStates.Pending;

                }//if previously always rejected before disabling

            }
            else//flip on
            {
                remClicked.IsAlways = true;//toggling green rmbr btn
                // Turning "always" on writes a permanent allow only for an already Accepted
                // client. For other states only the tick is set, and Accept or Reject then stores
                // the permanent entry.
                if (remClicked.CPermission == PermissionStates.Accepted)//if previously accepted before enabling
                {
                    remClicked.CPermission = PermissionStates.AlwaysAccept;//always accept
                    XmlDocument xmldoc = new XmlDocument();
                    if (!File.Exists(macfilename) || !CheckMACFile(macfilename))
                        readMacList();
                    xmldoc.Load(macfilename);//open the XML file
                    // The MAC is added without checking whether it is already present, so a repeat
                    // can give a duplicate in memory and in the file.
                    AllowMacList.Add(remClicked.CMAC);

                    //make sure that it is not on the RejectMacList already
                    if (RejectMacList.Contains(remClicked.CMAC))
                    {
                        RejectMacList.Remove(remClicked.CMAC);

                        XmlNode list = xmldoc.GetElementsByTagName("Permissions")[0];
                        foreach (XmlNode xn in list)
                        {
                            if (xn.Attributes != null)
                            {
                                // get list node
                                XmlAttribute macAddress = xn.Attributes["MacAddress"];
                                // determine value
                                if (macAddress != null && macAddress.Value == remClicked.CMAC)
                                {
                                    // remove from parent
                                    xmldoc.GetElementsByTagName("Permissions")[0].RemoveChild(xn);
                                }
                            }
                        }
                    }

                    XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "AllowList", "");//create the new line to say always accept
                    XmlAttribute xatr = xmldoc.CreateAttribute("MacAddress");//add a mac address
                    xatr.Value = remClicked.CMAC;//set the node to carry the relevant mac address
                    node.Attributes.Append(xatr);//add new node to the xml page
                    xmldoc.GetElementsByTagName("Permissions")[0].InsertAfter(node, xmldoc.GetElementsByTagName("Permissions")[0].LastChild);//add at the last position

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(macfilename, settings);
                    xmldoc.Save(writer);//save the mod version of the mac list
                    writer.Close();
                }//if previously accepted before enabling
            }//flip on
        }//Remember_Click

        private void window_Activated(object sender, System.EventArgs e)
        {
            // Registering as a back window makes main menu windows open above this one whenever it
            // is activated.
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);//so that main menu windows will open above it.
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        /// <summary>
        /// Every key is marked handled, so keyboard input does nothing in this window.
        /// </summary>
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e) //trap keys for keyboard input in this window
        {
            e.Handled = true; //so appears to have used key.
            System.Windows.Input.Key key = e.Key;
        }
    }
}
