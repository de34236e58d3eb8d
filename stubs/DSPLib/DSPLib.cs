// Stand-in for DSPLib (no package serves it): the discrete Fourier transform and its
// magnitudes, handed on to MathNet.Numerics (unscaled forward transform).
using System.Linq;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace DSPLib
{
    public class DFT
    {
        private uint length;

        public void Initialize(uint inputDataLength)
        {
            length = inputDataLength;
        }

        public Complex[] Execute(double[] timeSeries)
        {
            Complex[] data = timeSeries.Take((int)length).Select(x => new Complex(x, 0)).ToArray();
            Fourier.Forward(data, FourierOptions.NoScaling);
            return data;
        }
    }

    public static class DSP
    {
        public static class ConvertComplex
        {
            public static double[] ToMagnitude(Complex[] rawFFT)
            {
                return rawFFT.Select(c => c.Magnitude).ToArray();
            }
        }
    }
}
