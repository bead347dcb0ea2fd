/*
 * Runs a plain-text editor window. Its one stored setting, fullscreen, lives in config.xml beside
 * the executable and is read and written by string searching, not an XML parser. leConfig returns
 * the text between a property's tags; a missing file or any read failure falls back to
 * resetConfig, which rewrites the file with every property set to "true". setPropriedade applies
 * the mode through setfullscreenMode and then swaps the stored true/false text in place. Selection
 * changes keep the line and column status text current, and Window2 drives the setting through
 * these static methods.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Text;
using Microsoft.Win32;
namespace Focus_Writer
{
    public partial class Window1 : Window
    {
        /// <summary>
        /// Line count of Texto, refreshed on every selection change.
        /// </summary>
        private int n_linhas;
        private string configpath;

        public Window1()
        {
            InitializeComponent();
            // Points to config.xml in the executable's startup directory; it must be set before
            // leConfig runs below.
            this.configpath = System.Windows.Forms.Application.StartupPath + "\\config.xml";

            // Only an explicit "false" triggers a mode call here; "true", including the value
            // returned after a reset, makes no change at startup.
            if (leConfig("fullscreen",configpath) == "false")
            {
                setfullscreenMode("false", this, Close);  
            }
            Texto.Focus();
            Texto.Select(Texto.SelectionStart, 0);
            // Shows "Ln: 1" before any selection event has fired.
            setValorLinha(this.statusLines, 0);
            
        }

        private void Texto_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Returns the text between the first &lt;propriedade&gt; and &lt;/propriedade&gt;. For
        /// "&lt;fullscreen&gt;false&lt;/fullscreen&gt;" at position 0, the start is 0+2+10=12 and
        /// the length is 17-12=5, giving "false".
        /// </summary>
        public static string leConfig(string propriedade, string configpath)
        {
            // A missing file is created by resetConfig, so the caller gets "true".
            if (!File.Exists(configpath))
            {
                return resetConfig("ficheironaoexiste",null,configpath);
            }
            else
            {
                StreamReader configfile;
                string conteudo;
                int indice1;
                int indice2;
                string textodividido;
                try
                {
                    configfile = new StreamReader(new FileStream(configpath, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                    conteudo = configfile.ReadToEnd();
                    indice1 = conteudo.IndexOf("<" + propriedade + ">");
                    indice2 = conteudo.IndexOf("</" + propriedade + ">");
                    // If either tag is absent, IndexOf gives -1 and Substring throws, which lands
                    // in the catch below and resets the file.
                    textodividido = conteudo.Substring(indice1 + 2 + propriedade.Length, indice2 - (indice1 + 2 + propriedade.Length));
                    configfile.Close();
                    return textodividido;
                }
                catch (Exception e)
                {
                    // Any exception, such as a malformed file, rewrites all settings to their
                    // defaults.
                    return resetConfig("excepcao", e, configpath);
                }
            }
        }
        /// <summary>
        /// razao picks the message: "excepcao" appends the exception text, "ficheironaoexiste"
        /// reports a missing file, and any other value shows nothing before the file is rebuilt.
        /// </summary>
        public static string resetConfig(string razao, Exception e, string configpath)
        {
            string[] propriedades = { "fullscreen" };
            try
            {
                switch (razao)
                {
                    case "excepcao":
                        MessageBox.Show("There was a problem while loading the configuration file, all your settings have been reset." + e);
                        break;
                    case "ficheironaoexiste":     
                        MessageBox.Show("There appears to be no configuration file, all your settings have been reset.");
                        break;
                }
                // FileMode.Create truncates an existing file, so every stored value is replaced.
                StreamWriter configfile = new StreamWriter(new FileStream(configpath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
                configfile.Write("<?xml version=\"1.0\"?>\n" + "<Configuration>\n");
                // Each name in propriedades gets a "true" element, e.g.
                // "<fullscreen>true</fullscreen>".
                for (int i = 0; i <= propriedades.Length - 1; i++)
                {
                    configfile.Write("<" + propriedades[i] + ">true</" + propriedades[i] + ">\n");
                }
                configfile.Write("</Configuration>");
                configfile.Flush();
                configfile.Close();

            }
            catch (Exception p)
            {
                MessageBox.Show(p.ToString());
            }
                // Returns "true" whether or not the write succeeded, matching the default written
                // for every property.
                return "true";
        }
        /// <summary>
        /// Only "true" and "false" act; any other string changes nothing.
        /// </summary>
        public static void setfullscreenMode(string mode, Window Window, TextBlock Close)
        {
            if (mode == "true")
            {
                Window.WindowStyle = WindowStyle.None;
                // With WindowStyle.None there is no title bar, so the close TextBlock gets a
                // height to become visible; windowed mode sets it back to 0 below.
                Close.Height = 13;
                // Passing through Normal before Maximized makes the maximize apply again after the
                // style change, even if the window was already maximized.
                Window.WindowState = WindowState.Normal;
                Window.WindowState = WindowState.Maximized;
            }
            if (mode == "false")
            { 
                Window.WindowStyle = WindowStyle.SingleBorderWindow;
                Window.WindowState = WindowState.Normal;
                Close.Height = 0; 
            }
        }
        /// <summary>
        /// The window mode is applied before the file is touched, so the visible change happens
        /// even if saving then fails.
        /// </summary>
        public static void setPropriedade(string propriedade, string valor, TextBlock Close, Window1 Window, string configpath)
        {
           

            if ((propriedade == "fullscreen") && (valor == "true"))
            {
                setfullscreenMode(valor, Window, Close);
            }

            if ((propriedade == "fullscreen") && (valor == "false"))
            {
                setfullscreenMode(valor, Window, Close);  
            }

            try
            {
                StreamReader configfile;
                string conteudo;
                int indice1;
                int indice2;
                string textodividido;
                configfile = new StreamReader(new FileStream(configpath, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                conteudo = configfile.ReadToEnd();
                indice1 = conteudo.IndexOf("<" + propriedade + ">");
                indice2 = conteudo.IndexOf("</" + propriedade + ">");
                textodividido = conteudo.Substring(indice1 + 2 + propriedade.Length, indice2 - (indice1 + 2 + propriedade.Length));
                configfile.Close();

                StreamWriter configfilenovo;
                string textonovo = conteudo;

                // Only the opposite literal is replaced, and Replace swaps every occurrence; a
                // value already stored as requested leaves the text as read.
                if (valor == "false")
                {
                    string r1 = "<" + propriedade + ">true</" + propriedade + ">";
                    string r2 = "<" + propriedade + ">" + valor + "</" + propriedade + ">";
                    textonovo = conteudo.Replace(r1, r2);
                }
                else if (valor == "true")
                {
                    string r1 = "<" + propriedade + ">false</" + propriedade + ">";
                    string r2 = "<" + propriedade + ">" + valor + "</" + propriedade + ">";
                    textonovo = conteudo.Replace(r1, r2);

                }
                else
                {
                    // After this message the file is still rewritten, with its content unchanged.
                    MessageBox.Show("Valor inválido.");
                }
                // Create truncates the file and the whole edited text is written back.
                configfilenovo = new StreamWriter(new FileStream(configpath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
                configfilenovo.Write(textonovo);
                configfilenovo.Flush();
                configfilenovo.Close(); 

            }
            catch (Exception)
            {

            }
        }

        private void Texto_SelectionChanged(object sender, RoutedEventArgs e)
        {
            n_linhas = Texto.LineCount;
            try
            {
                // Zero-based line of the caret; setValorLinha adds 1 for display.
                setValorLinha(this.statusLines, Texto.GetLineIndexFromCharacterIndex(Texto.SelectionStart));
            }
            catch (NullReferenceException) //Isto acontece quando se passa um settext de "",já que depois de escrever este evento é difícil de apanhar.
            { return; }

            try
            {
                this.setValorColuna(this.statusColumns, Texto.SelectionStart - Texto.GetCharacterIndexFromLineIndex(Texto.GetLineIndexFromCharacterIndex(Texto.SelectionStart)));
            }
            catch (Exception)
            {
            }
            
        }
        private void setValorLinha(TextBlock statusLines, int numdalinha)
        {
            statusLines.Text = "Ln: " + (numdalinha+1).ToString();
        }
        private void setValorColuna(TextBlock statusColumns, int numdacoluna)
        {
            statusColumns.Text = "Col: " + (numdacoluna+1).ToString();
        }

        private void Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Close names the TextBlock in this class, so base.Close() is needed to reach
            // Window.Close.
            base.Close();
        }
        private void Save_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog SaveFile = new System.Windows.Forms.SaveFileDialog();
            SaveFile.AutoUpgradeEnabled = true;
            SaveFile.FileName = "focuswriterfile";
            SaveFile.DefaultExt = ".txt";
            SaveFile.Filter = "Text documents (.txt)|*.txt";
            System.Windows.Forms.DialogResult result = SaveFile.ShowDialog();
            // Only the OK result writes a file.
            if (result.ToString() == "OK")
            {
                // FileMode.Create overwrites the chosen file, and the text is written as UTF-8.
                FileStream FluxoST = new FileStream(SaveFile.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                StreamWriter Escrever = new StreamWriter(FluxoST,System.Text.Encoding.UTF8);
                Escrever.Write(this.Texto.Text);
                Escrever.Flush();
                Escrever.Close();
                FluxoST.Close();
            }
        }
        private void Open_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog OpenFile = new System.Windows.Forms.OpenFileDialog();
            OpenFile.AutoUpgradeEnabled = true;
            OpenFile.FileName = "";
            OpenFile.DefaultExt = ".txt";
            // The filter admits any extension despite its .txt label.
            OpenFile.Filter = "Text documents (*.*)|*.*";
            System.Windows.Forms.DialogResult result = OpenFile.ShowDialog();
            if (result.ToString() == "OK")
            {
                // The whole file replaces the editor text; StreamReader's default reading is UTF-8
                // with byte order mark detection.
                StreamReader Ler = new StreamReader(OpenFile.FileName);
                this.Texto.Text = Ler.ReadToEnd();
                Ler.Close();
            }
        }
        private void Options_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Passes the close TextBlock, this window and the config path so Window2 can apply and
            // store fullscreen on this same window; Show leaves it modeless.
            Window2 Window2 = new Window2(this.Close, this, this.configpath);
            Window2.Show();
        }
    }
}
