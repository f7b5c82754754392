using System;
using System.Drawing;
using System.Windows.Forms;
using BelroRa;
using BelroRa.DataGridView;

// Shows a MiwsDataGridView with three rows and a link column. A click on a link reaches this form
// through IfMiwsDataGridViewEvents, which writes the row to the console and to the status line.
class ExampleForm : Form, IfMiwsDataGridViewEvents
{
    private readonly MiwsDataGridView grid = new MiwsDataGridView(460, 150);
    private readonly Label status = new Label { Location = new Point(10, 210), Size = new Size(460, 20) };

    ExampleForm()
    {
        Text = "MiwsDataGridView";
        ClientSize = new Size(480, 240);
        grid.SetupDataGridView(this, 2, new[] { "Name", "Version" });
        grid.SetupLinkColumn("Details", "open", Color.Blue);
        // The link text is also each row's value: Mono shows a cell's own value in a link column.
        grid.Rows.Add("Printer profile", "1.0", "open");
        grid.Rows.Add("Cutter profile", "2.1", "open");
        grid.Rows.Add("Firmware", "3.4", "open");
        Controls.Add(grid);
        Controls.Add(status);
    }

    public void doLinkClickEvent(int index)
    {
        status.Text = "Link clicked in row " + index + ": " + grid.Rows[index].Cells[0].Value;
        Console.WriteLine(status.Text);
    }

    [STAThread]
    static void Main()
    {
        Application.Run(new ExampleForm());
    }
}
