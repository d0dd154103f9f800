using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace CustomBrowser
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        private NavigateInfo _navigateInfo;
        private DispatcherTimer _dispatcherTimer;
        private int _count;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += MainWindow_Loaded;
            this.Closed += MainWindow_Closed;
            this.buttonClose.Click += ButtonClose_Click;

            // URL情報を取得
            this._navigateInfo = new NavigateInfo();

            // URL情報なし時は 「no data」を表示
            if (string.IsNullOrEmpty(this._navigateInfo.GetUrl()))
            {
                this.gridWebBrowser.Visibility = Visibility.Hidden;
                this.gridNoData.Visibility = Visibility.Visible;
            }
            else
            {
                this.gridWebBrowser.Visibility = Visibility.Visible;
                this.gridNoData.Visibility = Visibility.Hidden;
            }
            object axIWebBrowser2 = typeof(WebBrowser).GetProperty("AxIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(this.webBrowser, null);
            axIWebBrowser2.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, axIWebBrowser2, new object[] { true });

            // ナビゲーションイベント
            this.webBrowser.Navigating += WebBrowser_Navigating;
            this.webBrowser.Navigated += WebBrowser_Navigated;
            this.webBrowser.LoadCompleted += WebBrowser_LoadCompleted;

            if (this._navigateInfo.GetUrlCount() == 1)
            {
                this._dispatcherTimer = null;
                return;
            }

            // タイマー
            this._dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
            this._dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            this._dispatcherTimer.Tick += DispatcherTimer_Tick;
        }


        /// <summary>
        /// ブラウザにURLセット
        /// 引数(navigateInfo)で設定する
        /// </summary>
        private bool? SetBrowser()
        {
            try
            {
                string url = this._navigateInfo.GetUrl();
                if (!string.IsNullOrEmpty(url))
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        string filePath = url.Substring("file://".Length);
                        if (File.Exists(filePath) == false)
                        {
                            Trace.WriteLine("MainWindow.SetBrowser() - return false. file not found: " + filePath);
                            return false;
                        }

                        if (Utils.isSupportedImage(filePath))
                        {
                            PresentationSource source = PresentationSource.FromVisual(this);

                            double pixelWidth, pixelHeight;

                            pixelWidth = this.Width * source.CompositionTarget.TransformToDevice.M11;
                            pixelHeight = this.Height * source.CompositionTarget.TransformToDevice.M22;

                            url = $"<!DOCTYPE html><html lang='ja'><head><style>* {{margin: 0px;padding: 0px;}}.fit-img-object{{width: {pixelWidth}px;height: {pixelHeight}px;object-fit: contain;font-family: 'object-fit: contain;';}}</style><script>var objectFitImages=function(){{\"use strict\";function t(t,e){{return\"data:image/svg+xml,%3Csvg xmlns='http://www.w3.org/2000/svg' width='\"+t+\"' height='\"+e+\"'%3E%3C/svg%3E\"}}function e(t){{if(t.srcset&&!p&&window.picturefill){{var e=window.picturefill._;t[e.ns]&&t[e.ns].evaled||e.fillImg(t,{{reselect:!0}}),t[e.ns].curSrc||(t[e.ns].supported=!1,e.fillImg(t,{{reselect:!0}})),t.currentSrc=t[e.ns].curSrc||t.src}}}}function i(t){{for(var e,i=getComputedStyle(t).fontFamily,r={{}};null!==(e=u.exec(i));)r[e[1]]=e[2];return r}}function r(e,i,r){{var n=t(i||1,r||0);b.call(e,\"src\")!==n&&h.call(e,\"src\",n)}}function n(t,e){{t.naturalWidth?e(t):setTimeout(n,100,t,e)}}function c(t){{var c=i(t),o=t[l];if(c[\"object-fit\"]=c[\"object-fit\"]||\"fill\",!o.img){{if(\"fill\"===c[\"object-fit\"])return;if(!o.skipTest&&f&&!c[\"object-position\"])return}}if(!o.img){{o.img=new Image(t.width,t.height),o.img.srcset=b.call(t,\"data-ofi-srcset\")||t.srcset,o.img.src=b.call(t,\"data-ofi-src\")||t.src,h.call(t,\"data-ofi-src\",t.src),t.srcset&&h.call(t,\"data-ofi-srcset\",t.srcset),r(t,t.naturalWidth||t.width,t.naturalHeight||t.height),t.srcset&&(t.srcset=\"\");try{{s(t)}}catch(t){{window.console&&console.warn(\"https://bit.ly/ofi-old-browser\")}}}}e(o.img),t.style.backgroundImage='url(\"'+(o.img.currentSrc||o.img.src).replace(/\"/g,'\\\"')+'\")',t.style.backgroundPosition=c[\"object-position\"]||\"center\",t.style.backgroundRepeat=\"no-repeat\",t.style.backgroundOrigin=\"content-box\",/scale-down/.test(c[\"object-fit\"])?n(o.img,function(){{o.img.naturalWidth>t.width||o.img.naturalHeight>t.height?t.style.backgroundSize=\"contain\":t.style.backgroundSize=\"auto\"}}):t.style.backgroundSize=c[\"object-fit\"].replace(\"none\",\"auto\").replace(\"fill\",\"100% 100%\"),n(o.img,function(e){{r(t,e.naturalWidth,e.naturalHeight)}})}}function s(t){{var e={{get:function(e){{return t[l].img[e?e:\"src\"]}},set:function(e,i){{return t[l].img[i?i:\"src\"]=e,h.call(t,\"data-ofi-\"+i,e),c(t),e}}}};Object.defineProperty(t,\"src\",e),Object.defineProperty(t,\"currentSrc\",{{get:function(){{return e.get(\"currentSrc\")}}}}),Object.defineProperty(t,\"srcset\",{{get:function(){{return e.get(\"srcset\")}},set:function(t){{return e.set(t,\"srcset\")}}}})}}function o(){{function t(t,e){{return t[l]&&t[l].img&&(\"src\"===e||\"srcset\"===e)?t[l].img:t}}d||(HTMLImageElement.prototype.getAttribute=function(e){{return b.call(t(this,e),e)}},HTMLImageElement.prototype.setAttribute=function(e,i){{return h.call(t(this,e),e,String(i))}})}}function a(t,e){{var i=!y&&!t;if(e=e||{{}},t=t||\"img\",d&&!e.skipTest||!m)return!1;\"img\"===t?t=document.getElementsByTagName(\"img\"):\"string\"==typeof t?t=document.querySelectorAll(t):\"length\"in t||(t=[t]);for(var r=0;r<t.length;r++)t[r][l]=t[r][l]||{{skipTest:e.skipTest}},c(t[r]);i&&(document.body.addEventListener(\"load\",function(t){{\"IMG\"===t.target.tagName&&a(t.target,{{skipTest:e.skipTest}})}},!0),y=!0,t=\"img\"),e.watchMQ&&window.addEventListener(\"resize\",a.bind(null,t,{{skipTest:e.skipTest}}))}}var l=\"fregante:object-fit-images\",u=/(object-fit|object-position)\\s*:\\s*([-.\\w\\s%]+)/g,g=\"undefined\"==typeof Image?{{style:{{\"object-position\":1}}}}:new Image,f=\"object-fit\"in g.style,d=\"object-position\"in g.style,m=\"background-size\"in g.style,p=\"string\"==typeof g.currentSrc,b=g.getAttribute,h=g.setAttribute,y=!1;return a.supportsObjectFit=f,a.supportsObjectPosition=d,o(),a}}();document.addEventListener('DOMContentLoaded', function(){{objectFitImages('img.fit-img-object');}});</script><meta charset='UTF-8'></head><body><img src='{url.Replace("\\", "/")}' alt='' class='fit-img-object'></body></html>";
                            this.webBrowser.NavigateToString(url);
                        }
                        else
                        {
                            this.webBrowser.Navigate(new Uri(url));
                        }
                    }
                    else
                    {
                        this.webBrowser.Navigate(new Uri(url));
                    }

                    this._count = this._navigateInfo.GetTime();
                    this._dispatcherTimer.Start();

                    Trace.WriteLine("MainWindow.SetBrowser() - return true. time = " + this._count.ToString() + ", url = " + url);
                    return true;
                }
                Trace.WriteLine("MainWindow.SetBrowser() - return false.");
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MainWindow.SetBrowser() - " + ex.Message);
            }

            Trace.WriteLine("MainWindow.SetBrowser() - return false.");
            return false;
        }



        /// <summary>
        /// ブラウザにURLセット
        /// 引数(navigateInfo)で設定する
        /// 引数のurlを1つだけ設定する
        /// </summary>
        private bool? SetBrowser1URLOnly()
        {
            try
            {
                string url = this._navigateInfo.GetUrl();
                if (!string.IsNullOrEmpty(url))
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        string filePath = url.Substring("file://".Length);
                        if (File.Exists(filePath) == false)
                        {
                            Trace.WriteLine("MainWindow.SetBrowser() - return false. file not found: " + filePath);
                            return false;
                        }

                        if (Utils.isSupportedImage(filePath))
                        {
                            PresentationSource source = PresentationSource.FromVisual(this);

                            double pixelWidth, pixelHeight;

                            pixelWidth = this.Width * source.CompositionTarget.TransformToDevice.M11;
                            pixelHeight = this.Height * source.CompositionTarget.TransformToDevice.M22;

                            url = $"<!DOCTYPE html><html lang='ja'><head><style>* {{margin: 0px;padding: 0px;}}.fit-img-object{{width: {pixelWidth}px;height: {pixelHeight}px;object-fit: contain;font-family: 'object-fit: contain;';}}</style><script>var objectFitImages=function(){{\"use strict\";function t(t,e){{return\"data:image/svg+xml,%3Csvg xmlns='http://www.w3.org/2000/svg' width='\"+t+\"' height='\"+e+\"'%3E%3C/svg%3E\"}}function e(t){{if(t.srcset&&!p&&window.picturefill){{var e=window.picturefill._;t[e.ns]&&t[e.ns].evaled||e.fillImg(t,{{reselect:!0}}),t[e.ns].curSrc||(t[e.ns].supported=!1,e.fillImg(t,{{reselect:!0}})),t.currentSrc=t[e.ns].curSrc||t.src}}}}function i(t){{for(var e,i=getComputedStyle(t).fontFamily,r={{}};null!==(e=u.exec(i));)r[e[1]]=e[2];return r}}function r(e,i,r){{var n=t(i||1,r||0);b.call(e,\"src\")!==n&&h.call(e,\"src\",n)}}function n(t,e){{t.naturalWidth?e(t):setTimeout(n,100,t,e)}}function c(t){{var c=i(t),o=t[l];if(c[\"object-fit\"]=c[\"object-fit\"]||\"fill\",!o.img){{if(\"fill\"===c[\"object-fit\"])return;if(!o.skipTest&&f&&!c[\"object-position\"])return}}if(!o.img){{o.img=new Image(t.width,t.height),o.img.srcset=b.call(t,\"data-ofi-srcset\")||t.srcset,o.img.src=b.call(t,\"data-ofi-src\")||t.src,h.call(t,\"data-ofi-src\",t.src),t.srcset&&h.call(t,\"data-ofi-srcset\",t.srcset),r(t,t.naturalWidth||t.width,t.naturalHeight||t.height),t.srcset&&(t.srcset=\"\");try{{s(t)}}catch(t){{window.console&&console.warn(\"https://bit.ly/ofi-old-browser\")}}}}e(o.img),t.style.backgroundImage='url(\"'+(o.img.currentSrc||o.img.src).replace(/\"/g,'\\\"')+'\")',t.style.backgroundPosition=c[\"object-position\"]||\"center\",t.style.backgroundRepeat=\"no-repeat\",t.style.backgroundOrigin=\"content-box\",/scale-down/.test(c[\"object-fit\"])?n(o.img,function(){{o.img.naturalWidth>t.width||o.img.naturalHeight>t.height?t.style.backgroundSize=\"contain\":t.style.backgroundSize=\"auto\"}}):t.style.backgroundSize=c[\"object-fit\"].replace(\"none\",\"auto\").replace(\"fill\",\"100% 100%\"),n(o.img,function(e){{r(t,e.naturalWidth,e.naturalHeight)}})}}function s(t){{var e={{get:function(e){{return t[l].img[e?e:\"src\"]}},set:function(e,i){{return t[l].img[i?i:\"src\"]=e,h.call(t,\"data-ofi-\"+i,e),c(t),e}}}};Object.defineProperty(t,\"src\",e),Object.defineProperty(t,\"currentSrc\",{{get:function(){{return e.get(\"currentSrc\")}}}}),Object.defineProperty(t,\"srcset\",{{get:function(){{return e.get(\"srcset\")}},set:function(t){{return e.set(t,\"srcset\")}}}})}}function o(){{function t(t,e){{return t[l]&&t[l].img&&(\"src\"===e||\"srcset\"===e)?t[l].img:t}}d||(HTMLImageElement.prototype.getAttribute=function(e){{return b.call(t(this,e),e)}},HTMLImageElement.prototype.setAttribute=function(e,i){{return h.call(t(this,e),e,String(i))}})}}function a(t,e){{var i=!y&&!t;if(e=e||{{}},t=t||\"img\",d&&!e.skipTest||!m)return!1;\"img\"===t?t=document.getElementsByTagName(\"img\"):\"string\"==typeof t?t=document.querySelectorAll(t):\"length\"in t||(t=[t]);for(var r=0;r<t.length;r++)t[r][l]=t[r][l]||{{skipTest:e.skipTest}},c(t[r]);i&&(document.body.addEventListener(\"load\",function(t){{\"IMG\"===t.target.tagName&&a(t.target,{{skipTest:e.skipTest}})}},!0),y=!0,t=\"img\"),e.watchMQ&&window.addEventListener(\"resize\",a.bind(null,t,{{skipTest:e.skipTest}}))}}var l=\"fregante:object-fit-images\",u=/(object-fit|object-position)\\s*:\\s*([-.\\w\\s%]+)/g,g=\"undefined\"==typeof Image?{{style:{{\"object-position\":1}}}}:new Image,f=\"object-fit\"in g.style,d=\"object-position\"in g.style,m=\"background-size\"in g.style,p=\"string\"==typeof g.currentSrc,b=g.getAttribute,h=g.setAttribute,y=!1;return a.supportsObjectFit=f,a.supportsObjectPosition=d,o(),a}}();document.addEventListener('DOMContentLoaded', function(){{objectFitImages('img.fit-img-object');}});</script><meta charset='UTF-8'></head><body><img src='{url.Replace("\\", "/")}' alt='' class='fit-img-object'></body></html>";
                            this.webBrowser.NavigateToString(url);
                        }
                        else
                        {
                            this.webBrowser.Navigate(new Uri(url));
                        }
                    }
                    else
                    {
                        this.webBrowser.Navigate(new Uri(url));
                    }


                    Trace.WriteLine("MainWindow.SetBrowser() - return true. time = " + this._count.ToString() + ", url = " + url);
                    return true;
                }
                Trace.WriteLine("MainWindow.SetBrowser() - return false.");
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MainWindow.SetBrowser() - " + ex.Message);
            }

            Trace.WriteLine("MainWindow.SetBrowser() - return false.");
            return false;
        }

        /// <summary>
        /// ブラウザのスクロールバーを非表示にする
        /// </summary>
        private void HideBrowserScrollbar(WebBrowser webBrowser)
        {
            if (webBrowser != null)
            {
                dynamic document = webBrowser.Document;
                if (document != null)
                {
                    document.documentElement.style.overflow = "hidden";
                }
            }
        }

        /// <summary>
        /// Windowのシステムメニュを非表示にする
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var hWnd = new WindowInteropHelper(this).Handle;
            Utils.HideSystemMenu(hWnd);
        }

        /// <summary>
        /// MainWindowロード完了時処理
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Trace.WriteLine("MainWindow.MainWindow_Loaded().");

                bool navigated = false;
                // URLが一つだけだと一定秒数を動かせないのでURL状態別に処理
                if (this._navigateInfo.GetUrlCount() == 1)
                {
                    if ((bool)SetBrowser1URLOnly() == true)
                    {
                        navigated = true;
                    }

                }
                else
                {
                    for (int cnt = 0; cnt < this._navigateInfo.GetUrlCount(); cnt++)
                    {
                        if ((bool)SetBrowser() == true)
                        {
                            this._navigateInfo.Next();
                            navigated = true;
                            break;
                        }
                        this._navigateInfo.Next();
                    }
                }
                if (navigated == false)
                {
                    Trace.WriteLine("MainWindow.MainWindow_Loaded() - No data.");
                    this.gridWebBrowser.Visibility = Visibility.Hidden;
                    this.gridNoData.Visibility = Visibility.Visible;
                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// MainWindow終了時処理
        /// </summary>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            Trace.WriteLine("MainWindow.MainWindow_Closed().");
        }

        /// <summary>
        /// Closeボタン押下時処理
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("MainWindow.ButtonClose_Click().");
            this.Close();
        }

        /// <summary>
        /// ブラウザのナビゲーティングイベント
        /// </summary>
        private void WebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            HideBrowserScrollbar(sender as WebBrowser);
        }

        /// <summary>
        /// ブラウザのナビゲートイベント
        /// </summary>
        private void WebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            HideBrowserScrollbar(sender as WebBrowser);
        }

        /// <summary>
        /// ブラウザのロード完了イベント
        /// </summary>
        private void WebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            HideBrowserScrollbar(sender as WebBrowser);
        }

        /// <summary>
        /// タイマーイベント
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            --this._count;

            if (this._count <= 0)
            {
                this._dispatcherTimer.Stop();

                bool navigated = false;
                for (int cnt = 0; cnt < this._navigateInfo.GetUrlCount(); cnt++)
                {
                    if ((bool)SetBrowser() == true)
                    {
                        this._navigateInfo.Next();
                        navigated = true;
                        break;
                    }
                    this._navigateInfo.Next();
                }

                if (navigated == false)
                {
                    Trace.WriteLine("MainWindow.DispatcherTimer_Tick() - No data.");
                    this.gridWebBrowser.Visibility = Visibility.Hidden;
                    this.gridNoData.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
