/*
 * Pairs a departure and a destination airport and stores the great-circle distance between them,
 * which CPAirportList.GCDistance computes at construction.
 */
using System.Windows.Forms;
using BglAnalyser;
using MsgFile;

//Classe simplifiant la gestion des connections entre aéroports

class CPFlightConnection
{
    private CPAirport _depApt;
    private CPAirport _destApt;
    private bool _planExists;
    private double _distance;

    //Accesseurs
    public CPAirport depApt
    {
        get { return _depApt; }
        set { _depApt = value; }
    }

    public CPAirport destApt
    {
        get { return _destApt; }
        set { _destApt = value; }
    }

    public bool planExists
    {
        get { return _planExists; }
        set { _planExists = value; }
    }


    public double distance
    {
        get { return _distance; }
    }


    //Constructeur
    public CPFlightConnection(CPAirport dpA, CPAirport dstA)
    {
        this.depApt = dpA;
        this.destApt = dstA;
        this._planExists = false;
        // The distance is set only here, so assigning depApt or destApt later does not recompute
        // it. planExists starts false.
        this._distance = CPAirportList.GCDistance(dpA, dstA);
    }
}
