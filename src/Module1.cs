using System;
using System.Collections.Generic;
using System.Numerics;
using System.Windows.Forms;

// Settings that the window hands to the export, the conductivity factors and the layered-earth
// inversion.
static class Module1
{
    // Window settings; the initial values match the designer's initial controls.
    public static sbyte UI_ServeyType = 0;
    public static bool UI_GPSSurvey = true;
    public static bool UI_ExportAll = false;
    public static bool UI_SpotSurvey = false;
    public static bool UI_StarBlankGPS = true;
    public static sbyte UI_CommentSymbol = 0;
    public static bool Packet_Debug = false;
    public static bool OutputLatLong = false;
    public static bool OutputInversion = true;
    public static bool OutputConductivity = false;
    public static bool OutputTemperature = false;
    public static bool SupressEMData = false;
    public static bool FilterGeology = false;
    public static bool run_background = true;

    // Dead Reckoning grid and geology filter, kept by CheckConfig and the grid radios.
    public static double UI_XStart, UI_YStart, UI_LineLength, UI_LineSpacing;
    public static bool UI_Unidirectional, UI_Vertical;
    public static int UI_Corner;            // NW 0, NE 1, SW 2, SE 3
    public static int GeologyFilterSize;

    // Inversion inputs and result; StartPARM is the window's starting model.
    public static int NGEM = 1;
    public static int NFREQ;
    public static int NLAY;
    public static int IREP;
    public static int IOUT;
    public static double ERRPER;
    public static double[] daFREQ = new double[25];
    public static double[] COILGEO = new double[5];
    public static double[] PARM;
    public static double[] PARW;
    public static double[] PPMR = new double[25];
    public static double[] PPMQ = new double[25];
    public static double[] DATAW;
    public static double[] StartPARM;
    public static bool StartIndependent = true;

    // Apparent conductivity in mS/m of one ppm of quadrature, per frequency.
    public static double[] TAC_Factor = new double[25];

    const double Mu0 = 4e-7 * Math.PI;

    // There is no user32 under Mono: the window is moved and sized through Windows Forms.
    public static unsafe int SetWindowPos(void* hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
    {
        Control window = Control.FromHandle(new IntPtr(hWnd));
        if (window == null)
        {
            return 0;
        }
        window.SetBounds(X, Y, cx, cy);
        return 1;
    }

    // sigma = 4 Q / (omega mu0 s^2) at low induction number, Q in ppm, sigma in mS/m.
    public static unsafe void TAC_Setup(byte nfreq, UInt16* freqs, byte baseValue)
    {
        for (int f = 0; f < nfreq && f < 25; f++)
        {
            double omega = 2 * Math.PI * freqs[f] * baseValue;
            TAC_Factor[f] = 4e-6 * 1000 / (omega * Mu0 * COILGEO[0] * COILGEO[0]);
        }
    }

    //--------------------------------------------------
    // Forward model: quadrature nodes of the Hankel integral with the coil kernel folded into the
    // weights, built again when the coil geometry changes.
    static double[] lambdaNodes;
    static double[] kernelWeights;
    static double kernelSeparation, kernelHeight, kernelOrientation;

    static double BesselJ(int n, double x)
    {
        // Trapezoid rule on (1/pi) Integral_0^pi cos(n t - x sin t) dt, exact to rounding here.
        int m = (int)x + 32;
        double sum = 0.5 * (1 + Math.Cos(n * Math.PI));
        for (int k = 1; k < m; k++)
        {
            double t = Math.PI * k / m;
            sum += Math.Cos(n * t - x * Math.Sin(t));
        }
        return sum / m;
    }

    static void BuildKernel()
    {
        double s = COILGEO[0], h = COILGEO[1];
        int orientation = (int)COILGEO[2];
        double[] gaussNode = { -0.8611363115940526, -0.3399810435848563, 0.3399810435848563, 0.8611363115940526 };
        double[] gaussWeight = { 0.3478548451374538, 0.6521451548625461, 0.6521451548625461, 0.3478548451374538 };
        double width = 0.5 / s;
        double last = h > 0 ? Math.Min(15 / h, 300 / s) : 300 / s;
        var nodes = new List<double>();
        var weights = new List<double>();
        // Panels double in width from 1e-6 up to the panel width, then keep it up to the end.
        for (double low = 1e-6; low < last; )
        {
            double high = Math.Min(low < width ? 2 * low : low + width, last);
            for (int k = 0; k < 4; k++)
            {
                double l = 0.5 * (low + high) + 0.5 * (high - low) * gaussNode[k];
                double kernel = orientation == 0
                    ? s * s * s * l * l * BesselJ(0, l * s)
                    : s * s * l * BesselJ(1, l * s);
                nodes.Add(l);
                weights.Add(0.5 * (high - low) * gaussWeight[k] * kernel * Math.Exp(-2 * l * h));
            }
            low = high;
        }
        lambdaNodes = nodes.ToArray();
        kernelWeights = weights.ToArray();
        kernelSeparation = s;
        kernelHeight = h;
        kernelOrientation = orientation;
    }

    // I and Q in ppm at every frequency for the model in parm.
    public static void Forward(double[] parm, double[] inphase, double[] quadrature)
    {
        if (lambdaNodes == null || kernelSeparation != COILGEO[0] || kernelHeight != COILGEO[1] || kernelOrientation != (int)COILGEO[2])
        {
            BuildKernel();
        }
        for (int f = 0; f < NFREQ; f++)
        {
            double omegaMu = 2 * Math.PI * daFREQ[f] * Mu0;
            Complex sum = Complex.Zero;
            for (int k = 0; k < lambdaNodes.Length; k++)
            {
                double l = lambdaNodes[k];
                Complex y = Complex.Sqrt(new Complex(l * l, omegaMu / parm[NLAY - 1]));
                for (int i = NLAY - 2; i >= 0; i--)
                {
                    Complex u = Complex.Sqrt(new Complex(l * l, omegaMu / parm[i]));
                    // tanh(u t) with Re(u) > 0, written so that a large u t gives 1, not NaN.
                    Complex decay = Complex.Exp(-2 * u * parm[NLAY + i]);
                    Complex tanh = (1 - decay) / (1 + decay);
                    y = u * (y + u * tanh) / (u + y * tanh);
                }
                sum += kernelWeights[k] * (l - y) / (l + y);
            }
            inphase[f] = -1e6 * sum.Real;
            quadrature[f] = -1e6 * sum.Imaginary;
        }
    }

    //--------------------------------------------------
    // Weighted residuals of the model in parm, scaled by the size of the weighted data.
    static double[] Residuals(double[] parm)
    {
        double[] inphase = new double[NFREQ], quadrature = new double[NFREQ], result = new double[2 * NFREQ];
        Forward(parm, inphase, quadrature);
        double norm = 0;
        for (int f = 0; f < NFREQ; f++)
        {
            result[f] = DATAW[f] * (PPMR[f] - inphase[f]);
            result[NFREQ + f] = DATAW[NFREQ + f] * (PPMQ[f] - quadrature[f]);
            norm += Math.Pow(DATAW[f] * PPMR[f], 2) + Math.Pow(DATAW[NFREQ + f] * PPMQ[f], 2);
        }
        norm = norm > 0 ? Math.Sqrt(norm) : 1;
        for (int j = 0; j < result.Length; j++)
        {
            result[j] /= norm;
        }
        return result;
    }

    static double[] Model(double[] logs, int[] free)
    {
        double[] parm = (double[])PARM.Clone();
        for (int k = 0; k < free.Length; k++)
        {
            parm[free[k]] = Math.Exp(logs[k]);
        }
        return parm;
    }

    static double SumOfSquares(double[] values)
    {
        double sum = 0;
        foreach (double v in values)
        {
            sum += v * v;
        }
        return double.IsNaN(sum) ? double.PositiveInfinity : sum;
    }

    // Damped least squares (Levenberg-Marquardt) on the logarithms of the parameters whose weight
    // is not 0; the result stays in PARM, the misfit in ERRPER (%), the iterations in IREP and
    // IOUT is 1 when the misfit stopped improving before the iteration limit.
    public static void Invert()
    {
        var freeList = new List<int>();
        for (int i = 0; i < 2 * NLAY - 1; i++)
        {
            if (PARW[i] != 0)
            {
                freeList.Add(i);
            }
        }
        int[] free = freeList.ToArray();
        int n = free.Length;
        double[] logs = new double[n];
        for (int k = 0; k < n; k++)
        {
            logs[k] = Math.Log(PARM[free[k]]);
        }
        double[] residual = Residuals(PARM);
        double error = SumOfSquares(residual);
        double damping = 0.01;
        IOUT = 0;
        IREP = 0;
        while (IREP < 40 && n > 0)
        {
            if (error < 1e-20)
            {
                IOUT = 1;
                break;
            }
            double[][] jacobian = new double[n][];
            for (int k = 0; k < n; k++)
            {
                double[] step = (double[])logs.Clone();
                step[k] += 1e-4;
                double[] moved = Residuals(Model(step, free));
                jacobian[k] = new double[residual.Length];
                for (int j = 0; j < residual.Length; j++)
                {
                    jacobian[k][j] = (moved[j] - residual[j]) / 1e-4;
                }
            }
            double[,] normal = new double[n, n];
            double[] gradient = new double[n];
            for (int p = 0; p < n; p++)
            {
                for (int j = 0; j < residual.Length; j++)
                {
                    gradient[p] -= jacobian[p][j] * residual[j];
                    for (int q = 0; q < n; q++)
                    {
                        normal[p, q] += jacobian[p][j] * jacobian[q][j];
                    }
                }
            }
            bool improved = false;
            double[] trialLogs = null, trialResidual = null;
            double trialError = error;
            for (; damping < 1e12 && !improved; )
            {
                double[,] damped = (double[,])normal.Clone();
                for (int p = 0; p < n; p++)
                {
                    damped[p, p] += damping * (normal[p, p] + 1e-12);
                }
                double[] delta = Solve(damped, (double[])gradient.Clone());
                // A step changes no parameter by more than a factor e.
                trialLogs = new double[n];
                for (int p = 0; p < n; p++)
                {
                    trialLogs[p] = logs[p] + Math.Max(-1, Math.Min(1, delta[p]));
                }
                trialResidual = Residuals(Model(trialLogs, free));
                trialError = SumOfSquares(trialResidual);
                improved = trialError < error;
                damping = improved ? Math.Max(damping / 10, 1e-9) : damping * 10;
            }
            if (!improved)
            {
                IOUT = 1;
                break;
            }
            IREP++;
            bool stalled = error - trialError < 1e-6 * error;
            logs = trialLogs;
            residual = trialResidual;
            error = trialError;
            if (stalled)
            {
                IOUT = 1;
                break;
            }
        }
        PARM = Model(logs, free);
        ERRPER = 100 * Math.Sqrt(error);
    }

    // Gaussian elimination with partial pivoting; a and b are overwritten.
    static double[] Solve(double[,] a, double[] b)
    {
        int n = b.Length;
        for (int c = 0; c < n; c++)
        {
            int pivot = c;
            for (int r = c + 1; r < n; r++)
            {
                if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
                {
                    pivot = r;
                }
            }
            for (int k = 0; k < n; k++)
            {
                double t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
            }
            double tb = b[c]; b[c] = b[pivot]; b[pivot] = tb;
            for (int r = c + 1; r < n; r++)
            {
                double factor = a[r, c] / a[c, c];
                for (int k = c; k < n; k++)
                {
                    a[r, k] -= factor * a[c, k];
                }
                b[r] -= factor * b[c];
            }
        }
        double[] x = new double[n];
        for (int r = n - 1; r >= 0; r--)
        {
            double sum = b[r];
            for (int k = r + 1; k < n; k++)
            {
                sum -= a[r, k] * x[k];
            }
            x[r] = sum / a[r, r];
        }
        return x;
    }
}
