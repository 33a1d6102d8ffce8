/*
 * Edits a tournament template: its name, a list of payments and a list of prize money entries,
 * each shown as a ListViewItem and edited in its own detail dialog. Items keep their state in the
 * list itself: a payment's text is "Name (AmountCurrency)" and its tag is the stored ID or null,
 * while a prize's tag is "ID:n" or an encoded string from GenerateTagString. Save checks the name
 * and asks before saving with an empty list. It then turns each unsaved item back into an entity
 * by parsing that text or tag, and submits the template with them. ID is null for a new template
 * and holds its key after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data.Linq;
using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.Common
{
    public partial class TemplateDetails : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Set by the constructor and replaced by the generated key after an insert; null or zero
        /// means Save creates a new template.
        /// </summary>
        public long? ID { get; set; }
        
        /// <summary>
        /// Passing an ID fills the name and both lists from the database before translation; null
        /// opens an empty form.
        /// </summary>
        public TemplateDetails(long? ID)
        {
            InitializeComponent();

            this.ID = ID;

            if (this.ID.HasValue)
            {
                LoadData(ID.Value);
            }

            List<Visual> Translatables = new List<Visual>();
            Translatables.Add(this.button1);
            Translatables.Add(this.button2);
            Translatables.Add(this.btnNewEntry);
            Translatables.Add(this.btnNewWinning);
            Translatables.Add(this.label2);
            Translatables.Add(this.tabPayments);
            Translatables.Add(this.tabTemplate);
            Translatables.Add(this.tabWinnings);
            Translatables.Add(this.lstPayments);
            Translatables.Add(this.lstWinnings);

            Session.TranslateWindow(this, Translatables);

            this.txtName.Focus();
        }

        private void LoadData(long ID)
        {
            using (PoolTournamentDataContext analyser = new PoolTournamentDataContext())
            {
                // Single throws if the template no longer exists.
                Template template = analyser.Templates.Where(x => x.ID == ID).Single();

                this.txtName.Text = template.Name;

                foreach (TemplatePayment payment in template.TemplatePayments.ToList())
                {
                    CreatePaymentItem(payment.ID, payment.Name, payment.Amount);
                }

                foreach (TemplatePrizeMoney prizeMoney in template.TemplatePrizeMoneys.ToList())
                {
                    // Stored prizes pass an empty tag string because CreatePrizeMoneyItem replaces
                    // it with an ID tag whenever the ID is positive.
                    CreatePrizeMoneyItem(prizeMoney.ID, "", prizeMoney.Name);
                }
            }
        }

        /// <summary>
        /// The text built here is the format the double-click handler and Save parse back. An ID of
        /// null or zero leaves the tag null, which marks the payment as unsaved.
        /// </summary>
        private void CreatePaymentItem(long? ID, string Name, int Amount)
        {
            ListViewItem item = new ListViewItem();

            if (ID.HasValue && ID.Value > 0)
            {
                item.Tag = ID;
            }
            else
            {
                item.Tag = null;
            }

            // For Name "Entry", Amount 10 and a currency of "€", the content is "Entry (10€)". The
            // parsers rely on the amount sitting between the last " (" and the currency followed
            // by ')'.
            item.Content = Name + " (" + Amount.ToString() + Session.Currency + ")";
            item.MouseDoubleClick += new MouseButtonEventHandler(itemPayment_MouseDoubleClick);

            this.lstPayments.Items.Add(item);

            item = null;
        }

        /// <summary>
        /// The tag is either "ID:&lt;n&gt;" for a stored prize or the string from GenerateTagString
        /// for an unsaved one. Save reads that string as two type characters followed by
        /// name|value, with |place for a win.
        /// </summary>
        private void CreatePrizeMoneyItem(long? ID, string TagString, string Name)
        {
            ListViewItem item = new ListViewItem();

            if (ID.HasValue && ID.Value > 0)
            {
                item.Tag = "ID:" + ID.ToString();
            }
            else
            {
                item.Tag = TagString;
            }
            
            item.Content = Name;
            item.MouseDoubleClick += new MouseButtonEventHandler(itemPrizeMoney_MouseDoubleClick);

            this.lstWinnings.Items.Add(item);

            item = null;
        }

        private void itemPayment_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            long? PaymentID = null;
            
            try
            {
                // A null tag converts to 0 and becomes null, so unsaved payments fall through to
                // reading their values from the item's text.
                PaymentID = Convert.ToInt64((sender as ListViewItem).Tag);
                
                if (PaymentID == 0)
                {
                    PaymentID = null;
                }
            }
            catch (Exception ex)
            {
                PaymentID = null;
            }

            TemplatePaymentDetails form = new TemplatePaymentDetails();

            if (PaymentID.HasValue)
            {
                form.LoadData(PaymentID.Value);
            }
            else
            {
                // Extraer los datos del item
                string Item = (sender as ListViewItem).Content.ToString();
                string ItemName = "";
                int ItemAmount = 0;

                // With "Entry (10€)", the last space is at 5, the amount starts at 7 after " (",
                // and "€)" is at 9. Length is therefore 2, the amount is "10" and the name is
                // "Entry". Using the last space lets the name itself contain spaces.
                int IndexAmount = Item.LastIndexOf(' ');
                int Length = Item.LastIndexOf(Session.Currency + ")") - (IndexAmount + 2);

                ItemName = Item.Substring(0, IndexAmount);
                ItemAmount = Convert.ToInt32(Item.Substring(IndexAmount + 2, Length));

                // When the template has an ID, the dialog also receives that template's key along
                // with the parsed name and amount.
                if (ID.HasValue)
                {
                    form.LoadData(this.ID.Value, ItemName, ItemAmount);
                }
                else
                {
                    form.LoadData(ItemName, ItemAmount);
                }
            }
            
            form.ShowDialog();

            // The edited values are written back in the same "Name (AmountCurrency)" form so that
            // Save can parse them again.
            if (form.OKPressed)
            {
                (this.lstPayments.SelectedItem as ListViewItem).Content = form.txtName.Text + " (" + form.txtNumber.Text + Session.Currency + ")";
            }

            form = null;
        }
        
        private void itemPrizeMoney_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            long? PrizeMoneyID = null;
 
              try
            {
                // A tag such as "ID:12" becomes 12. An encoded tag from GenerateTagString fails to
                // convert and a null tag fails on ToString; both end in the catch and count as
                // unsaved.
                PrizeMoneyID = Convert.ToInt64((sender as ListViewItem).Tag.ToString().Replace("ID:", ""));
                
                if (PrizeMoneyID == 0)
                {
                    PrizeMoneyID = null;
                }
            }
            catch (Exception ex)
            {
                PrizeMoneyID = null;
            }

            TemplatePrizeMoneyDetails form = new TemplatePrizeMoneyDetails();

            if (PrizeMoneyID.HasValue)
            {
                form.LoadData(PrizeMoneyID.Value);
            }
            else
            {
                // Unsaved prizes are reopened from their encoded tag string, since they have no
                // stored record.
                form.LoadData((sender as ListViewItem).Tag.ToString());
            }

            form.ShowDialog();

            // Guardar datos
            if (form.OKPressed == true)
            {
                (sender as ListViewItem).Content = form.txtName.Text;
                // Only unsaved prizes take a new tag, because a stored prize is identified by its
                // ID tag rather than by its values.
                if (!PrizeMoneyID.HasValue)
                {
                    (sender as ListViewItem).Tag = form.GenerateTagString();
                }
            }

            form = null;
        }
        
        /// <summary>
        /// Returns false and leaves the window open when the name is empty, when the user declines
        /// to save with an empty list, or when the database write fails.
        /// </summary>
        private bool Save()
        {
            string Name = null;
            
            Name = this.txtName.Text;
           
            if (Name == null || Name.Length == 0)
            {
                this.txtName.SelectAll();
                this.txtName.Focus();
                this.lblError.Content = Session.GetString("ST0000176");
                this.lblError.Visibility = Visibility.Visible;

                return false;
            }

            // Se comprueba la existencia de pagos y premios
            if (this.lstPayments.Items.Count == 0)
            {
                // Answering No switches to the payments tab so the user can add one; Yes continues
                // and saves with no payments.
                MessageBoxResult result = MessageBox.Show(Session.GetString("ST0000202"), Session.GetString("ST0000201"), MessageBoxButton.YesNo);

                if (result == MessageBoxResult.No)
                {
                    this.tabContent.SelectedItem = this.tabPayments;
                    return false;
                }
            }

            if (this.lstWinnings.Items.Count == 0)
            {
                MessageBoxResult result = MessageBox.Show(Session.GetString("ST0000203"), Session.GetString("ST0000201"), MessageBoxButton.YesNo);

                if (result == MessageBoxResult.No)
                {
                    this.tabContent.SelectedItem = this.tabWinnings;
                    return false;
                }
            }

            using (PoolTournamentDataContext analyser = new PoolTournamentDataContext())
            {
                Template template;
                
                if (this.ID.HasValue && this.ID > 0)
                {
                    template = analyser.Templates.Where(x => x.ID == this.ID).Single();
                }
                else
                {
                    template = new Template();
                }

                // Datos de la plantilla
                template.HallID = Session.HallID;
                template.Name = Name;

                // Guardar los datos de pagos
                foreach (ListViewItem item in this.lstPayments.Items)
                {
                    // Each payment's text is parsed back the same way as in the double-click
                    // handler, so the name and amount saved are whatever the list shows.
                    string Content = item.Content.ToString();
                    string ItemName = "";
                    int ItemAmount = 0;
                    int IndexAmount = Content.LastIndexOf(' ');
                    int Length = Content.LastIndexOf(Session.Currency + ")") - (IndexAmount + 2);
                    ItemName = Content.Substring(0, IndexAmount);
                    ItemAmount = Convert.ToInt32(Content.Substring(IndexAmount + 2, Length));
                    long? PaymentID = null;

                    try
                    {
                        PaymentID = Convert.ToInt64(item.Tag);

                        if (PaymentID == 0)
                        {
                            PaymentID = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        PaymentID = null;
                    }

                    // Only payments whose tag gives no positive ID are added here; items loaded
                    // from the database are left as they are.
                    if (!PaymentID.HasValue)
                    {
                        TemplatePayment payment = null;

                        if (PaymentID.HasValue)
                        {
                            payment = analyser.TemplatePayments.Where(x => x.ID == PaymentID.Value).Single();
                        }
                        else
                        {
                            payment = new TemplatePayment();
                        }

                        // Datos del Pago
                        payment.Name = ItemName;
                        payment.Amount = ItemAmount;
                        payment.Template = template;

                        // Adding to the template's collection links the new payment to the
                        // template, so both are written by the same SubmitChanges call.
                        template.TemplatePayments.Add(payment);
                        payment = null;
                    }
                }

                // Guardar los datos de premios
                foreach (ListViewItem item in this.lstWinnings.Items)
                {
                    long? PrizeMoneyID = null;

                    try
                    {
                        // Same tag check as in the double-click handler: "ID:n" means a stored
                        // prize, while an encoded string or null means an unsaved one.
                        PrizeMoneyID = Convert.ToInt64(item.Tag.ToString().Replace("ID:", ""));

                        if (PrizeMoneyID == 0)
                        {
                            PrizeMoneyID = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        PrizeMoneyID = null;
                    }

                    if (!PrizeMoneyID.HasValue)
                    {
                        TemplatePrizeMoney prizeMoney = null;

                        if (PrizeMoneyID.HasValue)
                        {
                            prizeMoney = analyser.TemplatePrizeMoneys.Where(x => x.ID == PrizeMoneyID.Value).Single();
                        }
                        else
                        {
                            prizeMoney = new TemplatePrizeMoney();
                        }

                        // Datos del premio
                        string Tag = item.Tag.ToString();
                        // The first two characters are the prize type and the value type. The rest
                        // is "name|value", with "|place" added for a win.
                        string TagData = Tag.Substring(2);
                        // The name comes from the first piece, the value from the second and the
                        // place from the third, so the name part must not contain '|'.
                        string[] Details = TagData.Split('|');
                        // With the data "Final|50|1", the name is "Final", the value is 50 and the
                        // place is 1; without a third piece, Place stays unset.
                        prizeMoney.Name = Details[0];
                        prizeMoney.Value = Convert.ToDouble(Details[1]);
                        if (Details.Length > 2) prizeMoney.Place = Convert.ToInt32(Details[2]);

                        // Tag[0] sets exactly one of the three flags. A type character that
                        // matches none of them leaves all three at the new entity's defaults.
                        if (Tag[0] == Types.PrizeType.StaysInClub)
                        {
                            prizeMoney.StaysInClub = true;
                            prizeMoney.IsJackpot = false;
                            prizeMoney.Prize = false;
                        }
                        else if (Tag[0] == Types.PrizeType.Jackpot)
                        {
                            prizeMoney.StaysInClub = false;
                            prizeMoney.IsJackpot = true;
                            prizeMoney.Prize = false;
                        }
                        else if (Tag[0] == Types.PrizeType.Win)
                        {
                            prizeMoney.StaysInClub = false;
                            prizeMoney.IsJackpot = false;
                            prizeMoney.Prize = true;
                        }

                        // Tag[1] decides whether the value is subtracted as an absolute amount or
                        // as a percentage; any other character leaves SubstractAbsolute unset.
                        if (Tag[1] == Types.ValueType.Absolute)
                        {
                            prizeMoney.SubstractAbsolute = true;
                        }
                        else if (Tag[1] == Types.ValueType.Percent)
                        {
                            prizeMoney.SubstractAbsolute = false;
                        }

                        prizeMoney.Template = template;

                        template.TemplatePrizeMoneys.Add(prizeMoney);
                        prizeMoney = null;
                    }
                }

                // Only a new template is queued for insert; its new payments and prizes go in with
                // it through the collections filled above.
                if (this.ID == null || this.ID.Value == 0)
                {
                    analyser.Templates.InsertOnSubmit(template);
                }

                try
                {
                    // All changes go in one SubmitChanges call. On failure the message is shown
                    // and Save reports nothing as saved.
                    analyser.SubmitChanges();
                }
                catch (Exception ex)
                {
                    this.lblError.Content = ex.Message;
                    this.lblError.Visibility = Visibility.Visible;

                    return false;
                }

                // ID is read only after a successful submit, so a new template's generated key is
                // kept for any later Save.
                this.ID = template.ID;
            }

            return true;
        }

        #region Eventos

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                this.Close();
            }
        }
        
        /// <summary>
        /// With an ID the dialog receives the template key. Its values become a new list item on
        /// OK, and that item stays unsaved until Save runs.
        /// </summary>
        private void btnNewEntry_Click(object sender, RoutedEventArgs e)
        {
            TemplatePaymentDetails form = new TemplatePaymentDetails();
            
            if (this.ID.HasValue)
            {
                form.LoadData(null, this.ID.Value);
            }
            
            form.ShowDialog();

            if (form.OKPressed)
            {
                // Convert.ToInt32 parses the dialog's amount text, and the form's ID decides
                // whether the item is tagged as stored or unsaved.
                CreatePaymentItem(form.ID, form.txtName.Text, Convert.ToInt32(form.txtNumber.Text));
            }

            form = null;
        }

        private void btnNewWinning_Click(object sender, RoutedEventArgs e)
        {
            TemplatePrizeMoneyDetails form = new TemplatePrizeMoneyDetails();

            if (this.ID.HasValue)
            {
                form.LoadData(null, this.ID.Value);
            }
            
            form.ShowDialog();

            if (form.OKPressed)
            {
                // GenerateTagString becomes the item's tag in the format Save decodes, unless a
                // positive form ID replaces it with an ID tag.
                CreatePrizeMoneyItem(form.ID, form.GenerateTagString(), form.txtName.Text);
            }

            form = null;

        }

        #endregion
    }
}
