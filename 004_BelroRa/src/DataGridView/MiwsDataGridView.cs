/*
 * Wraps a WinForms DataGridView with a fixed size taken from the constructor and a location that
 * defaults to (10, 50). SetupDataGridView must run first. It clears the rows, creates the text
 * columns and names them from the titles, and makes each of those columns read-only. It also hooks
 * the sort and cell-click handlers. SetupLinkColumn and SetupOnOfColumn are meant to be called
 * afterwards to add editable extra columns. A click on a cell in the column named "link" is passed
 * to the events object as a row index. AddData fills a new row from its right end, so leading
 * columns such as the check box at index 0 stay empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorreRa.MiwsExcept;

namespace BelroRa.DataGridView
{
    public class MiwsDataGridView : System.Windows.Forms.DataGridView
    {
        //API参照
        //http://msdn.microsoft.com/ja-jp/library/System.Windows.Forms.DataGridView_MEMBERLIST(VS.80).aspx

        //基本
        //http://msdn.microsoft.com/ja-jp/library/xfhwa508.aspx

        private int iWidthPixel;
        private int iHeightPixel;
        /// <summary>
        /// Set only by SetupDataGridView, and used when a cell in the "link" column is clicked, so
        /// setup has to run before such a click can happen.
        /// </summary>
        private IfMiwsDataGridViewEvents eventInstance = null;
        private System.Drawing.Point point = new System.Drawing.Point(); //グリッドビューの座標

        /// <summary>
        /// 幅、高さのみセット可能
        /// </summary>
        /// <param name="pr_width">表示幅</param>
        /// <param name="pr_height">表示高さ</param>
        public MiwsDataGridView(int pr_width, int pr_height)
        {
            iWidthPixel = pr_width;
            iHeightPixel = pr_height;
            // These defaults take effect only through SetupDataGridView, which copies point into
            // Location.
            this.point.X = 10;
            this.point.Y = 50;
        }

        public Point PointLocation
        {
            // Setting this after SetupDataGridView changes only the stored point, not the grid's
            // Location, until setup runs again.
            set { this.point = value; }
            get { return this.point; }
        }

        /// <summary>
        /// 初期化処理（必ず初回は呼出すこと）
        /// </summary>
        /// <param name="pr_columCount">カラム数</param>
        /// <param name="pr_titleHeader">ヘッダー部のタイトル文字列</param>
        public void SetupDataGridView(IfMiwsDataGridViewEvents obj, int pr_columCount, string[] pr_titleHeader)
        {
            this.eventInstance = obj;

            //---------------------------------------
            //必須設定
            //---------------------------------------

            //データグリッドビューの生成
            Rows.Clear(); //前回処理をクリア
            TabIndex = 0;
            Name = "dataGridView1";
            RowsDefaultCellStyle.BackColor = Color.White;
            // Setting ColumnCount adds or removes text columns to match. pr_titleHeader must hold
            // no more entries than pr_columCount, because the loop below indexes Columns by
            // position; any columns beyond the titles keep their default names.
            ColumnCount = pr_columCount;
            Location = this.point;
            Size = new Size(iWidthPixel, iHeightPixel);
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None; //コラム幅
            //カラム幅を固定
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            RowHeadersVisible = false; // セルの左側の行ヘッダを非表示にする

            // ヘッダのフォントを太字に
            ColumnHeadersDefaultCellStyle.BackColor = Color.Navy; //背景色
            ColumnHeadersDefaultCellStyle.ForeColor = Color.White; //前景色
            ColumnHeadersDefaultCellStyle.Font = new Font( //フォント太字化
                Font, FontStyle.Bold);

            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;
            //フィールドのタイトルを追加
            for (int cnt = 0; cnt < pr_titleHeader.Length; cnt++)
            {
                Columns[cnt].Name = pr_titleHeader[cnt];
            }

            AlternatingRowsDefaultCellStyle.BackColor = Color.GreenYellow;  //偶数行（2、4・・・）行
            MultiSelect = false;            //複数選択
            SelectionMode = DataGridViewSelectionMode.FullRowSelect; //行選択
            AllowUserToAddRows = false;     //新規行追加
            AllowUserToDeleteRows = false;  //選択行削除
            // Editing is allowed for the grid as a whole. The loop below then locks every column
            // that exists at this point, so only columns added later, such as the check box, stay
            // editable.
            ReadOnly = false;               //編集フラグ
            CellBorderStyle = DataGridViewCellBorderStyle.Sunken; //セルの枠スタイル

            //----------------
            //オプション設定
            //----------------
            AllowUserToOrderColumns = true; //コラム順序の移動可能化
            AllowUserToResizeColumns = true; //コラム幅の調整可能化
            //全カラムを読取専用とし、表示順を設定
            for (int cnt = 0; cnt < ColumnCount; cnt++)
            {
                Columns[cnt].ReadOnly = true;
                // Columns added after this call are not touched here.
                Columns[cnt].DisplayIndex = cnt;
            }

            // Each handler is taken off first, so a second setup does not subscribe it twice.
            //並び替えイベント
            SortCompare -= new DataGridViewSortCompareEventHandler(this.MiwsDataGridView_SortCompare);
            SortCompare += new DataGridViewSortCompareEventHandler(this.MiwsDataGridView_SortCompare);

            //クリックイベント
            CellContentClick -= new DataGridViewCellEventHandler(this.MiwsDataGridView_CellContentClick);
            CellContentClick += new DataGridViewCellEventHandler(this.MiwsDataGridView_CellContentClick);
        }

        /// <summary>
        /// Link Button Event
        ///  (this.CellContentClick)
        /// </summary>
        private void MiwsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {            
            System.Windows.Forms.DataGridView items = (System.Windows.Forms.DataGridView)sender;
            // Only the column named "link" responds. A row index of -1 is the header row, which is
            // skipped.
            if ((items.Columns[e.ColumnIndex].Name == "link") && (e.RowIndex >= 0))
            {
                eventInstance.doLinkClickEvent(e.RowIndex);
            }
        }

        /// <summary>
        /// セル並び替えイベント(this.SortCompare)
        /// </summary>
        private void MiwsDataGridView_SortCompare(
            object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Index == 0)
            {
                String curr = "";
                String next = "";
                // Null cells become empty strings, so they compare before any text.
                if (e.CellValue1 != null)
                {
                    curr = e.CellValue1.ToString();
                }
                if (e.CellValue2 != null)
                {
                    next = e.CellValue2.ToString();
                }
                // String.Compare is culture-aware and ignores nothing else; for example "apple"
                // comes before "Banana", and "" before "a".
                e.SortResult = String.Compare(curr, next); // 自然に比較
            }
            else
            {
                String curr = (e.CellValue1 == null) ? "" : e.CellValue1.ToString();
                String next = (e.CellValue2 == null) ? "" : e.CellValue2.ToString();
                e.SortResult = String.Compare(curr, next); // 自然に比較
            }
        }

        /// <summary>
        /// リンクテキストカラムを設定する
        /// </summary>
        /// <param name="HeaderTitle">ヘッダ表示文字列</param>
        /// <param name="linkword">選択した際にクリックされる文字列</param>
        /// <param name="LinkColor">リンクの文字色</param>
        public void SetupLinkColumn(string HeaderTitle, string linkword, Color LinkColor)
        {
            System.Windows.Forms.DataGridViewLinkColumn link =
                new System.Windows.Forms.DataGridViewLinkColumn();
            link.HeaderText = HeaderTitle;
            // This name is what the click handler matches on.
            link.Name = "link";
            // Added before its text is set: Mono's link column updates its grid's cells when the
            // text changes and fails while it has no grid.
            Columns.Add(link); // DataGridViewに追加         
            link.Text = linkword;
            link.LinkColor = LinkColor;
            // Every cell in the column shows linkword instead of a value of its own.
            link.UseColumnTextForLinkValue = true;
            link.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            link.TrackVisitedState = true;

        }

        /// <summary>
        /// ON/OFFセルを追加する
        /// </summary>
        /// <param name="HeaderTitle">ヘッダー部のタイトル文字列</param>
        public void SetupOnOfColumn(string HeaderTitle)
        {
            DataGridViewCheckBoxColumn check = new DataGridViewCheckBoxColumn();

            //定義
            check.HeaderText = HeaderTitle + " / " + "OnOff"; // HeadText 部分に表示される文字列
            // SetOnOffValueAll writes column 0, which holds this column once it has been inserted
            // there.
            check.Name = "OnOff"; // Name に文字列を指定
            check.FlatStyle = FlatStyle.Standard;
            check.ThreeState = false; // true は三値( true, false, indeterminate )
            check.CellTemplate = new DataGridViewCheckBoxCell(); //チェックボックスのデフォ処理

            // セルのデフォルトスタイルを変更する例
            check.CellTemplate.Style.BackColor = Color.Beige;

            // このチェックボックスがソート対象の場合の設定
            check.SortMode = DataGridViewColumnSortMode.Automatic;

            // Inserting at index 0 shifts every other column one place to the right, so AddData
            // leaves this cell empty when it is given one value fewer than ColumnCount.
            Columns.Insert(0, check);// DataGridViewに追加 
        }

        /// <summary>
        /// ON/OFF
        /// </summary>
        public void SetOnOffValueAll(bool onoff)
        {
            for (int cnt = 0; cnt < this.RowCount; cnt++)
            {
                // Each row, including any added by AddData, receives the same bool. With no rows
                // the loop does nothing.
                Rows[cnt].Cells[0].Value = onoff; //OnOff
            }
        }

        /// <summary>
        /// データ表に、フィールドを追加する
        /// </summary>
        public void AddData(string[] rowValue)
        {
            //rowdata
            //確定データは一時的に保存しているが、未確定なデータ行存在するため、それは
            //除外して更新を行う。
            int lastOrgRow = this.RowCount;
            int lastOrgCol = rowValue.Length;
            // This is the number of leading columns left blank. For example, with 5 columns and 3
            // values, lastCol is 2 and the values go into columns 2, 3 and 4. rowValue must not
            // hold more values than there are columns.
            int lastCol = this.ColumnCount - lastOrgCol;

            if (lastOrgCol == this.ColumnCount) //すべて入力されていたら
            {
                // The string array is passed as the row's cell values, in column order.
                this.Rows.Add(rowValue); //追加
            }
            else
            {
                //1行追加
                this.Rows.Add(1);

                int src = 0;
                for (int cnt = lastCol; cnt < this.ColumnCount; cnt++)
                {
                    //データ更新
                    this.Rows[lastOrgRow].Cells[cnt].Value = rowValue[src];
                    src++;
                }
            }
        }
    }
}
