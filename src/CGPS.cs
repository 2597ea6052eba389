using System;

/// <summary>
/// Converts latitude/longitude in degrees to grid coordinates (UTM by default). Call Initialize
/// first: until it runs a, e2, e4 and e6 are zero, and every converted point lands on the false
/// easting and northing.
/// </summary>
class CGPS : IDisposable
{
    // Data members
    public int UTMSystem;		// system to export
    public int UTMZoneNumber;	// UTM Zone
    public SByte UTMHemisphere;	// UTM Hemisphere
    public bool UTMZoneSet;	// was UTM Zone Set

    // protected fields
    protected double Radius;	// Radius of the earth
    protected double Eccentricity;	// Eccentricity of the earth
    protected double k0;			// multiplier
    protected double FN;			// value to add to northing
    protected double FE;			// value to add to easting
    protected double a;			// base variable
    protected double e, e2, e4, e6;	// base variable, squared, power 6
    bool m_bOutputDEG;

    public CGPS()
    {
        this.UTMZoneSet = false;
        m_bOutputDEG = false;
    }

    //--------------------------------------------------------------
    //	Result = ConvertLatLongToUTM (Lat, Long, North, East, quality)
    //
    //	Result is false when the grid position could not be computed.
    //  While the UTM zone is not set, a fix with a quality of 2 or
    //  better sets it.
    //
    //      Lat     :      input Latitude in degrees.
    //      long    :      input Longitude in degrees.
    //      North   :      output Latitude  in Grid units e.g. Meters if UTM
    //      East    :      output Longitude in Grid unit
    //
    unsafe public bool ConvertLatLongToUTM(double Lat, double Long, double* North, double* East, sbyte quality)
    {
        double Alpha, CosLat, SinLat, alpha_squared, ep2_cos2_term, M, P;
        double Tanlat_squared_term, coslat_cubed;
        double Zone_Central_Meridian, longdif;
        int Z;
        double e4_3_term, e4_6_term;
        double e6_45_term;

        // A latitude or longitude of exactly zero counts as "no fix". Both outputs are zeroed and
        // false is returned, so real points on the equator or the prime meridian are rejected too.
        if ((Lat != 0) && (Long != 0))
        {
            // Degree output skips the zone and ellipsoid entirely and hands back the inputs
            // unchanged.
            if (m_bOutputDEG == true)
            {
                *North = Lat;
                *East = Long;
                return (true);
            }

            // Folds 0..360 longitudes into the signed range, e.g. 190 becomes -170.
            if (Long > 180)
            {
                Long = Long - 360;
            }

            // The zone and hemisphere are latched from the first fix with quality 2 or better.
            // Later points keep using that central meridian, even after crossing a zone boundary.
            if (UTMZoneSet == false)
            {
                if (quality >= 2)
                {
                    // Truncating cast, e.g. Long -75: -75/6 + 31 = 18.5, giving zone 18.
                    Z = (int)((Long / 6) + 31);
                    if (Lat >= 0)
                    {
                        UTMHemisphere = (sbyte)'N';
                    }
                    else
                    {
                        UTMHemisphere = (sbyte)'S';
                    }
                    UTMZoneNumber = Z;
                    UTMZoneSet = true;
                }
            }
            // Zone 18 gives 18*6 - 183 = -75, the central meridian in degrees.
            Zone_Central_Meridian = UTMZoneNumber * 6 - 183;
            longdif = Long - Zone_Central_Meridian;
            // 57.29577951308232 is degrees per radian, so Alpha and Lat are in radians from here
            // on.
            Alpha = longdif / 57.29577951308232;
            Lat = Lat / 57.29577951308232;

            alpha_squared = Alpha * Alpha;
            Tanlat_squared_term = Math.Pow(Math.Tan(Lat), 2);
            CosLat = Math.Cos(Lat);
            coslat_cubed = Math.Pow(CosLat, 3);
            ep2_cos2_term = Math.Pow(CosLat, 2) * e2 / (1 - e2);
            SinLat = Math.Sin(Lat);
            // Radius of curvature in the prime vertical for this latitude.
            P = a / Math.Sqrt(1 - (Math.Pow(SinLat, 2) * e2));
            e4_3_term = e4 * (3);
            e4_6_term = e4_3_term * (2);
            e6_45_term = e6 * 45 * 0.0009765625;
            // Meridian arc series. The binary constants are the exact fractions 1/4, 1/128, 5/256,
            // 3/8, 1/32, 45/1024 and 15/256.
            M = (1 -
                (e2 * (0.25)) -								// HALF
                (e4_6_term * 0.0078125) -               // LNG4N1 
                (e6 * 5 * 0.00390625)                  // LNG6N1
                ) * Lat -
                Math.Sin(Lat * 2) *                                // NLAT2
                (
                e2 * 3 * 0.125 +                           // LNG2D1
                e4_3_term * 0.03125 +                    // LNG4N2
                e6_45_term                             // LNG6D1
                ) +
                Math.Sin(Lat * 4) *                                // NLAT2
                (
                e4 * 15 * 0.00390625 +                     // LNG4D2
                e6_45_term                                  // LNG6D1
                ) -
                Math.Sin(Lat * 6) *                       // NLAT2
                (e6 * 35 / 3072);                          // LNG6D3
            // M is scaled to metres by a and gets the higher-order northing terms.
            // Southern-hemisphere northings then get 10,000,000 added on top of FN.
            M = (M) * a +
                (
                (5 - Tanlat_squared_term + ep2_cos2_term * 9) * (alpha_squared * alpha_squared * SinLat * coslat_cubed) / 24 +
                (SinLat * alpha_squared * CosLat * 0.5)
                ) * P;
            *East = (Math.Pow(Alpha, 3) * coslat_cubed * (1 - Tanlat_squared_term + ep2_cos2_term) / 6 +
                    CosLat * Alpha) * P * k0 + FE;
            *North = (M) * k0 + FN + (UTMHemisphere == (sbyte)'S' ? 10000000 : 0);
            return (true);
        }
        else
        {
            *North = 0;
            *East = 0;
            return (false);

        }
    }
    //--------------------------------------------------------------
    //  Initialize( UTMzone, UTMsys, UTMhemis )
    // 
    //  UTMzone is the UTM zone, UTMhemis the hemisphere ('N' or 'S')
    //  UTMsys selects the earth ellipsoid:
    //
    //  UTMsys = 1 and UTMsys = 2 select alternate ellipsoids,
    //  any other value selects the default ellipsoid
    //--------------------------------------------------------------
    public void Initialize(int UTMzone, int UTMsys, SByte UTMhemis)
    {
        // Clearing the latch means the next quality-2 fix in ConvertLatLongToUTM replaces the zone
        // and hemisphere passed here. Until that fix arrives, UTMzone and UTMhemis are used.
        this.UTMZoneSet = false;

        this.UTMZoneNumber = UTMzone;
        this.UTMHemisphere = UTMhemis;
        this.UTMSystem = UTMsys;
        // default value
        this.k0 = 0.9996;
        this.FN = 0;
        this.FE = 500000;
        // end default
        switch (UTMsys)
        {
            // 6378137.0 is the WGS84 semi-major axis; any UTMsys other than 1 or 2 lands here.
            default:
                this.Radius = 6378137.0;
                this.Eccentricity = 8.18191910428E-2;
                break;
            case 1:
                this.Radius = 6378135.0;
                this.Eccentricity = 0.081818811;
                break;
            case 2:
                this.Radius = 6377304.06;
                this.Eccentricity = 8.14729813951E-2;
                break;
        }

        // Powers of e are precomputed once so every conversion reuses them.
        this.a = this.Radius;
        this.e = this.Eccentricity;
        this.e2 = this.e * this.e;
        this.e4 = this.e2 * this.e2;
        this.e6 = Math.Pow(this.e, 6);
    }

    public void SetOutputDeg(bool type)
    {
        // When true, ConvertLatLongToUTM returns degrees unchanged instead of grid units.
        this.m_bOutputDEG = type;
    }

    #region IDisposable Support
    /// <summary>
    /// There is nothing to release; This_Dtor is empty.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            This_Dtor();
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    private void This_Dtor()
    {

    }
    #endregion
}
