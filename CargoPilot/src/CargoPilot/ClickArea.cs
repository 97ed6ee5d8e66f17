using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A transparent control over a picture whose polygons, added with keys, answer the mouse: moving
/// raises RegionPosition with the index of the polygon under it (-1 over none) when that changes,
/// a click inside one raises RegionClick. Indexes follow the order of AddPolygon.
/// </summary>
public class ClickArea : Control
{
    public delegate void RegionPositionDelegate(int index, string key);
    public delegate void RegionClickDelegate(int index, string key);

    public event RegionPositionDelegate RegionPosition;
    public event RegionClickDelegate RegionClick;

    List<string> _keys = new List<string>();
    List<GraphicsPath> _regions = new List<GraphicsPath>();
    Image _image;
    int _lastIndex = -1;

    public ClickArea()
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
    }

    public Image Image
    {
        get { return _image; }
        set { _image = value; Invalidate(); }
    }

    public void AddPolygon(string key, Point[] points)
    {
        GraphicsPath path = new GraphicsPath();
        path.AddPolygon(points);
        _keys.Add(key);
        _regions.Add(path);
    }

    public int hitTest(Point p)
    {
        for (int i = 0; i < _regions.Count; i++)
            if (_regions[i].IsVisible(p))
                return i;
        return -1;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (_image != null)
            e.Graphics.DrawImage(_image, ClientRectangle);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        int index = hitTest(e.Location);
        if (index != _lastIndex)
        {
            _lastIndex = index;
            Cursor = index < 0 ? Cursors.Default : Cursors.Hand;
            if (RegionPosition != null)
                RegionPosition(index, index < 0 ? "" : _keys[index]);
        }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        int index = hitTest(e.Location);
        if (index >= 0 && RegionClick != null)
            RegionClick(index, _keys[index]);
    }
}
