/*
 * Shows a BPMN process diagram inside a WebView built from inline HTML. In that HTML, the bpmn-js
 * navigated viewer and jQuery are loaded by relative file names, and $.get fetches a diagram file
 * as text. openDiagram imports the file, fits it to the viewport and marks element SCAN_OK with
 * the needs-discussion class, which the CSS strokes with the note color. The page hides its mask
 * on the WebView's Navigating and Navigated events. It subscribes to them in OnAppearing and
 * unsubscribes in OnDisappearing, so repeat visits never double the handlers.
 */
using System;
using Xamarin.Forms;
using System.Reflection;

namespace GalleVio.Pages.Documents
{
    public class DocumentPage : ISBaseContentPage
    {
        /// <summary>
        /// Kept as a field so the lifecycle methods can attach and detach the navigation handlers.
        /// </summary>
        WebView browser;
        public DocumentPage()
        {
			// The title is a fixed literal, not text taken from the language resources, so
			// switching languages does not change it.
			PageTitle = "Документ";
			SetView();
        }

        void SetView()
        {
			browser = new WebView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

            // No BaseUrl is set on this source. The relative script names resolve against whatever
            // base the platform's WebView uses by default.
            HtmlWebViewSource WebViewSource = new HtmlWebViewSource();
            // Runs in the browser. openDiagram is the success callback of $.get and awaits
            // importXML. If the import throws, the catch only logs to the JavaScript console, the
            // canvas stays empty, and the zoom and marker steps are skipped. The marker is added
            // after the fit zoom and needs an element whose id is SCAN_OK.
            WebViewSource.Html = @"
                <!DOCTYPE html>
                <html>
                  <head>
                    <meta charset=""UTF-8""/>
                         <!--viewer distro(without pan and zoom)-->
     
                         <!--
     
                         <script src=""https://unpkg.com/bpmn-js@7.3.0/dist/bpmn-viewer.development.js""></script>
                          -->
      

                          <!--viewer distro(with pan and zoom)-->
      
                          <script src=""bpmn-navigated-viewer.development.js""></script>
       

                           <!--needed for this example only-->
       
                           <script src=""jquery.js""></script>
       

                           <!--example styles-->
       
                           <style>
                            html, body, #canvas {
                                width: 100%;
                                height: 100%;
                                padding: 0;
                                margin: 0;
                            }

                            .bjs-powered-by { display; none; }

                            .diagram-note {
                                background-color: rgba(66, 180, 21, 0.7);
                                color: White;
                                border-radius: 5px;
                                font-family: Arial;
                                font-size: 12px;
                                padding: 5px;
                                min-height: 16px;
                                width: 50px;
                                text-align: center;
                            }

                            .needs-discussion:not(.djs-connection) .djs-visual > :nth-child(1)
                            {
                                stroke: rgba(66, 180, 21, 0.7)!important; /* color elements as red */
                            }
                    </style>
                  </head>
                  <body style=""padding-top:10px;"">
                        <div id=""canvas""></div>

                    <script>

                      var diagramUrl = 'https://cdn.staticaly.com/gh/bpmn-io/bpmn-js-examples/dfceecba/starter/diagram.bpmn';

                      // viewer instance
                      var bpmnViewer = new BpmnJS({
                        container: '#canvas',
                        width: '100%',
                        height: '100%'
                      });


                /**
                 * Open diagram in our viewer instance.
                 *
                 * @param {String} bpmnXML diagram to display
                 */
                async function openDiagram(bpmnXML)
                {

                    // import diagram
                    try
                    {

                        await bpmnViewer.importXML(bpmnXML);

                        // access viewer components
                        var canvas = bpmnViewer.get('canvas');
                        var overlays = bpmnViewer.get('overlays');


                        // zoom to fit full viewport
                        canvas.zoom('fit-viewport');

        

                // add marker
                canvas.addMarker('SCAN_OK', 'needs-discussion');
                        } catch (err)
                {

                    console.error('could not import BPMN 2.0 diagram', err);
                }
                      }


                      // load external diagram file via AJAX and open it
                      $.get(diagramUrl, openDiagram, 'text');
                    </script>
                    <!--
                      Thanks for trying out our BPMN toolkit!

                      If you'd like to learn more about what our library,
                      continue with some more basic examples:
                      *https://github.com/bpmn-io/bpmn-js-examples/overlays
                      *https://github.com/bpmn-io/bpmn-js-examples/interaction
                      *https://github.com/bpmn-io/bpmn-js-examples/colors
                      *https://github.com/bpmn-io/bpmn-js-examples/commenting

                      To get a bit broader overview over how bpmn-js works,
                      follow our walkthrough:
                      *https://bpmn.io/toolkit/bpmn-js/walkthrough/

                      Related starters:
                      *https://raw.githubusercontent.com/bpmn-io/bpmn-js-examples/starter/modeler.html
                    -->
                  </body>
                </html>
            ";


            // point the webview at it
            browser.Source = WebViewSource;

            foreach (string name in typeof(DocumentPage).GetTypeInfo().Assembly.GetManifestResourceNames())
            {
            }

            // The WebView is the only child, and both it and the StackLayout fill the page
            // vertically.
            StackLayout AppContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { browser }
            };

            PageContent = AppContent;
        }

        /// <summary>
        /// Each OnAppearing here is paired with the removal in OnDisappearing, so at most one
        /// handler of each kind is attached at a time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (browser != null)
            {
                browser.Navigating += webviewNavigating;
                browser.Navigated += Browser_Navigated;
            }
        }

        /// <summary>
        /// Both navigation events hide the mask, so it goes away as soon as loading starts, not
        /// when loading finishes.
        /// </summary>
        private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            base.HideMask();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (browser != null)
            {
                browser.Navigating -= webviewNavigating;
                browser.Navigated -= Browser_Navigated;
            }
        }

        private void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            base.HideMask();
        }
    }
}
