/*
 * Listens on a UDP port for semicolon-separated text messages and decodes the latest one into an
 * up vector, a direction vector, a device plane, a light value and a list of touch points.
 * StartListener binds a socket and DoReceiveFrom keeps an asynchronous receive loop running. Each
 * datagram lands in _buffer and is decoded into _theMessage, and _buffer also serves as the lock
 * shared by the callbacks and SolveInstance. SolveInstance reuses or rebinds the listener and
 * parses the current message. When Bitrate is positive it schedules another solution after that
 * delay, so the component keeps re-solving itself. Port and bitrate are stored as component values
 * and picked from the context menu. Deleting the component or removing its document unhooks the
 * events and closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;

namespace Heteroptera
{

    public class ToolsUdplistener_OBSOLETE : GH_Component
    {
        #region Data Transfer



        /// <summary>
        /// Latest decoded datagram; reset to empty when the socket is destroyed, which makes
        /// SolveInstance output nulls.
        /// </summary>
        private string _theMessage = "";
        /// <summary>
        /// Receive buffer for BeginReceiveFrom and the lock object used by SolveInstance,
        /// StartListener, DestroySocket and the receive callback.
        /// </summary>
        private readonly byte[] _buffer;
        /// <summary>
        /// Byte count of the last datagram, so UpdateSliders decodes only those bytes of _buffer.
        /// </summary>
        private int _lastbuffersize;
        private Socket _udpSock = null;
        /// <summary>
        /// Together with _lastlisteningport and _udpSock, this lets StartListener skip rebinding
        /// when nothing changed.
        /// </summary>
        private bool _alreadyListening;

        /// <summary>
        /// Set while a message is parsed; a solve that finds it set skips parsing and goes straight
        /// to scheduling.
        /// </summary>
        private bool _processing;

        /// <summary>
        /// Port the current socket was bound to; StartListener compares it with Port to detect a
        /// change.
        /// </summary>
        private int _lastlisteningport;
        private int portval;

        /// <summary>
        /// Delay passed to ScheduleSolution; a value of zero or less turns self-scheduling off.
        /// </summary>
        private int bitrateval;

        /// <summary>
        /// Document whose events are hooked; null means not hooked, so the next SolveInstance hooks
        /// them again.
        /// </summary>
        private GH_Document _currentdoc;

        #endregion


        /// <summary>
        /// Menu labels mapped to Bitrate values. Menu_Clicked looks the value up by the clicked
        /// item's text, so keys must match the labels exactly; -1 disables self-scheduling.
        /// </summary>
        private readonly Dictionary<string, int> bitdic = new Dictionary<string, int>()
        {
            {"Self-Engine off", -1},
            {"Slow",  1000 },
            {"Edge", 100 },
            {"Fast", 20}
        };

        /// <summary>
        /// Preset ports shown in the Port menu; any other port can be typed into the text box.
        /// </summary>
        private readonly int[] ports = { 50025, 50060, 50061 };

        //constructor
        public ToolsUdplistener_OBSOLETE()
            : base("Android UDP listener","Androlistener",
                "Android UDP Listener via 'Grasshopper Controller :\n https://play.google.com/store/apps/details?id=com.example.grasshoppercontroller . \n" +
                "(You need to use Internal Timer or Gh_Timer to run the component)\n"+
                "Right Click on the component's icon to choose internal timer (with three options), or turn-off the self-engine and use a grasshopper timer instead.",
                Heteroptera.Properties.Resources.HeteroTitle, 
                Properties.Resources.ToolSub)
        {
            this._buffer = new byte[4096];
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;


        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.phone;

        public override Guid ComponentGuid => new Guid("{0eb20130-8ee6-4b24-8a5a-163c68c0f70a}");

        /// <summary>
        /// The setter records undo, stores the value under "port" so AddedToDocument can restore
        /// it, and expires the solution so StartListener sees the new port and rebinds.
        /// </summary>
        public int Port
        {
            get { return portval; }
            set
            {
                RecordUndoEvent("reference mode");
                SetValue("port", value);
                portval = value;
                ExpireSolution(true);
            }
        }


        /// <summary>
        /// Stored under "bitrate"; the new delay takes effect at the next ScheduleSolution call.
        /// </summary>
        public int Bitrate
        {
            get { return bitrateval;}
            set
            {
                RecordUndoEvent("reference mode");
                SetValue("bitrate", value);
                bitrateval = value;
                ExpireSolution(true);
            }
        }



        public override void AddedToDocument(GH_Document document)
        {
            base.AddedToDocument(document);
            // Falls back to 50025 and the "Edge" delay of 100 when no stored value exists.
            portval = GetValue("port", 50025);
            bitrateval = GetValue("bitrate", bitdic["Edge"]);
        }


        // def Additional Menu Items
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);

            ToolStripDropDown msTool = Menu_AppendItem(menu, "BitRate").DropDown;
            // Each label becomes a checkable item, checked when its value equals the current
            // Bitrate.
            foreach (var i in bitdic) Menu_AppendItem(msTool, i.Key, Menu_Clicked, true, Bitrate == i.Value);

            Menu_AppendSeparator(menu);
            ToolStripDropDown conMenu = Menu_AppendItem(menu, "Port").DropDown;

            Menu_AppendSeparator(menu);

            foreach (var i in ports)
            {
                Menu_AppendItem(conMenu, i.ToString(), Portsel, true, Port == i);
            }
            // Prefilled with the current port; Keydown applies the typed value when Return is
            // pressed.
            Menu_AppendTextItem(conMenu, Port.ToString(), Keydown, null, true);


        }

        private void Portsel(Object sender, EventArgs e)
        {
            // A menu item's ToString gives its text, which here is the port number.
            Port = Convert.ToInt32(sender.ToString());
        }

        private void Menu_Clicked(Object sender, EventArgs e)
        {
            Bitrate = bitdic[sender.ToString()];
        }

        private void Keydown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            int newPort;
            // Text that does not parse leaves Port unchanged, but the solution is still expired
            // below.
            if (int.TryParse(sender.Text, out newPort)) Port = newPort;

            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only gives a timer something to connect to; its data is never read.
            pManager.AddGenericParameter("Trigger", ">>", "Optional trigger input", GH_ParamAccess.tree);
            pManager[0].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Local Z by Gravity", "Local-UP", "Local Z vector defined by Smartphone's internal gyroscope", GH_ParamAccess.item);
            pManager.Register_VectorParam("Magnetic Compass", "Direction", "Device direction vector based on Y-North defined by Smartphone's internal compass(magnetic sensor),\n( North is aligned on Y axis) ", GH_ParamAccess.item);
            pManager.Register_PlaneParam("Device Plane", "Plane", "" ,GH_ParamAccess.item);
            pManager.Register_DoubleParam("Light", "Light", "", GH_ParamAccess.item);
            pManager.Register_PointParam("Touching Points", "T-Points", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Read before parsing, so the scheduling decision at the end uses the bitrate from the
            // start of this solve.
            Boolean lockbit = Bitrate > 0; //if the component is under self-engine mode or not

            //set document and binding with document shutdown event
            if (_currentdoc == null)
            {
                // Hooked once per document; UnregisterEvents resets _currentdoc to null, so a
                // later solve hooks again.
                _currentdoc = OnPingDocument();
                Grasshopper.Instances.DocumentServer.DocumentRemoved += OnDocRemoved;
                _currentdoc.ObjectsDeleted += ObjectsDeleted;
            }


            if (!_processing) //is not processing continue
            {
                _processing = true;
                lock (this._buffer)
                {
                    // Returns at once when already bound to Port; otherwise it rebinds under the
                    // lock it already holds.
                    StartListener();
                    //split the message
                    String[] content = _theMessage.Split(';');

                    // An empty message splits into a single empty field and fails this test, so
                    // the outputs are cleared. Fields 0–2 form the up vector, fields 3–5 are
                    // angles fed directly to Math trig (radians), and field 6 is the light value.
                    if (content.Length >= 7 && content[0].Length > 0)
                    {
                        #region smartphone pose

                        //now decoding the message
                        var vectorUp = new Vector3d( -Dob(content[0]), -Dob(content[1]), Dob(content[2]));

                        //south is y axis
                        double rotationZ = Math.PI / 2 - Dob(content[3]);
                        double rotationX = -Dob(content[4]);
            

                        // Example: with field 3 = 0 and field 4 = 0, rotationZ = π/2 and rotationX
                        // = 0, so vectorSouth = (0,1,0).
                        var vectorSouth = new Vector3d(Math.Cos(rotationZ) * Math.Cos(rotationX), Math.Sin(rotationZ) * Math.Cos(rotationX), Math.Sin(rotationX));
                        // Horizontal part of vectorSouth with the tilt ignored; this is what the
                        // direction output carries.
                        var vectorWest = new Vector3d(Math.Cos(rotationZ), Math.Sin(rotationZ), 0);

                        double rotationY = Dob(content[5]);
                        // Perpendicular to vectorSouth and world Z, then rolled about vectorSouth
                        // by rotationY. For vectorSouth (0,1,0) this gives X = (1,0,0) before the
                        // roll, and it is zero when vectorSouth is parallel to Z.
                        Vector3d X = Vector3d.CrossProduct(vectorSouth, Vector3d.ZAxis);
                        X.Rotate(rotationY, vectorSouth);

                        var planedev = new Plane(Point3d.Origin, X, vectorSouth);
                        da.SetData(0, vectorUp);
                        da.SetData(1, vectorWest);
                        da.SetData(2, planedev);

                        //light
                        double light = Dob(content[6]);
                        // Compresses the raw reading, e.g. 1000 → 1000^0.3 ≈ 7.94 → /20 ≈ 0.40.
                        light = Math.Pow(light, 0.3) / 20;
                        da.SetData(3, light);

                        #endregion

                        #region touching points

                        int currentIndex = 7;

                        var arr1 = new List<Point3d>();
                        
                        // Touch records are triplets of "true", x, y starting at field 7. The loop
                        // stops at the first field that is not exactly "true", at an incomplete
                        // triplet, or once the index reaches 35, which allows at most 10 points
                        // (indexes 7 to 34).
                        while ((currentIndex < 35) && (currentIndex + 2 < content.Length) && ((content[currentIndex]) == "true")) //if not touch, return false
                        {
                            // y is flipped, e.g. 0.25 becomes 0.75; unparsable values become NaN
                            // through Dob.
                            arr1.Add(new Point3d(Dob(content[currentIndex + 1]), 1 - Dob(content[currentIndex + 2]), 0));
                            currentIndex = currentIndex + 3;
                        }

                        #endregion

                        

                        da.SetDataList(4, arr1);
                    }
                    else
                    {
                        da.SetData(0, null);
                        da.SetData(1, null);
                        da.SetData(2, null);
                        da.SetData(3, null);
                        da.SetDataList(4, null);
                    }

                }

                _processing = false;
            }


            //schedule the next solution while the self-engine is on
            if (lockbit) _currentdoc?.ScheduleSolution(Bitrate, ScheduleCallback);

        }

        private void ScheduleCallback(GH_Document document)
        {
            ExpireSolution(false);
        }

        private double Dob(string s)
        {
            double value;
            // Text that cannot be parsed becomes NaN instead of throwing. Parsing uses the
            // invariant culture, so the decimal separator is always a dot.
            return double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }
        #region UDP


        private void DestroySocket()
        {
            // Cleared first, so a solve after teardown outputs nulls instead of the old message.
            _theMessage = "";
            lock (_buffer)
            {
                if (_udpSock != null)
                {
                    // Runs under the lock, so the receive callback cannot use the socket
                    // meanwhile; the callback then finds _udpSock null and returns.
                    _udpSock.Shutdown(SocketShutdown.Both);
                    _udpSock.Close();
                }
                _udpSock = null;
            }
            // Forces the next StartListener call to bind anew.
            _alreadyListening = false;
        }

        private void DoReceiveFrom(IAsyncResult iar)
        {
            lock (_buffer)
            {
                try
                {

                    if (_udpSock == null)
                        return;

                    var sock = (Socket)iar.AsyncState; //downcast
                    // Ignores completions from a socket replaced after a port change, so the old
                    // socket does not restart its loop.
                    if ((Object)sock != (Object)_udpSock)
                        return;

                    EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0); //from ANY ip will be accepted
                    var nBytesRec = sock.EndReceiveFrom(iar, ref remoteEp);


                    var buff = new byte[nBytesRec];
                    Array.Copy(_buffer, buff, nBytesRec);
                    _lastbuffersize = nBytesRec;

                    EndPoint remoteEp2 = new IPEndPoint(IPAddress.Any, 0);
                    // Re-arms the loop with the same buffer and socket, so one receive is
                    // outstanding at a time.
                    _udpSock.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref remoteEp2, DoReceiveFrom, _udpSock);
                    UpdateSliders(); //update _theMessage after an async call 
                }
                catch (Exception ex)
                {
                    // Errors appear both as a dialog and as a runtime error on the component.
                    MessageBox.Show(@"Receiver Exception: " + ex.Message);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, @"Exception: " + ex.Message);
                }
            }
        }
        #endregion


        public void ObjectsDeleted(object sender, GH_DocObjectEventArgs e)
        {
            // The event fires for any deletion in the document; the handler acts only when this
            // component is among the deleted objects.
            if (!e.Objects.Contains(this)) return;
            UnregisterEvents();
            DestroySocket();
        }

        void OnDocRemoved(GH_DocumentServer ds, GH_Document doc)
        {
            // Acts only for the hooked document, or when none is hooked.
            if (_currentdoc != null && (Object)_currentdoc != (Object)doc) return;
            UnregisterEvents();
            DestroySocket();
        }


        private void StartListener()
        {

            if (_alreadyListening && (_lastlisteningport == Port) && (_udpSock != null))
            {
                return;
            }

            lock (_buffer)
            {
                // DestroySocket takes the same lock again, which works because C# locks are
                // reentrant on the same thread.
                DestroySocket();

                try
                {
                    _lastlisteningport = Port;
                    _alreadyListening = true;
                    _udpSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // Binds on every local IPv4 interface at the chosen port.
                    _udpSock.Bind(new IPEndPoint(IPAddress.Any, Port));

                    EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                    // Accepts datagrams from any sender; the endpoint only receives the sender's
                    // address.
                    _udpSock.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref remoteEp, DoReceiveFrom, _udpSock);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(@"StartListener Exception: " + ex.Message);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, @"Exception: " + ex.Message);
                }
            }
        }

        private void UnregisterEvents()
        {

            // Removing a handler that is not attached has no effect, so this works even when
            // nothing was hooked.
            Grasshopper.Instances.DocumentServer.DocumentRemoved -= OnDocRemoved;
            if (_currentdoc != null) _currentdoc.ObjectsDeleted -= ObjectsDeleted;
            // Reset so the next SolveInstance hooks the events again.
            _currentdoc = null;
        }





        private void UpdateSliders()
        {

            //get the network message
            if (_buffer != null) _theMessage = System.Text.Encoding.ASCII.GetString(_buffer, 0, _lastbuffersize);

        }
    }
}
