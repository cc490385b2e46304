/*
 * Estimates one tray's paper thickness from the stack height and separation count the tray
 * reports, and publishes the resulting sheet count in the tray's Amount. Samples go into a
 * ten-slot window that is thinned and refilled over ranges of 10, 20, 40 and 80 samples. Each time
 * the window fills, a least-squares fit gives a thickness and the stack height at zero
 * separations. A fitted thickness is used only when the range meets the catalog's required
 * accuracy; it is then written to the catalog and passed to other trays with the same media,
 * otherwise the catalog thickness is kept.
 */
using System.Collections.Generic;
using System;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class PaperThicknessCalculator
    {
        /// <summary>
        /// the sample window of nr. of consecutive samples to use for calculation of new paper thickness
        /// </summary>
        public const int s_WindowSize = 10;

        public const int DefaultThickness = 102;

        private const int s_MaxSampleRangeIndex = 3;

        /// <summary>
        /// an array containing the range in nr. of samples to use for calculation, index 0 is first attempt, last index last attempt
        /// </summary>
        private static List<int> s_aSampleRange = new List<int> {10, 20, 40, 80};

        private const int s_HundredPercent = 100;

        /// <summary>
        /// mSampleCount counts the samples seen in the current range, mSampleRangeIndex selects
        /// that range in s_aSampleRange, and mCurrentIndex is the window slot of the last stored
        /// sample.
        /// </summary>
        private int mSampleCount;
        private int mSampleRangeIndex;
        private int mCurrentIndex;
        private int mCalculatedHeight;
        private int mStackHeight;
        /// <summary>
        /// Height the stack would have at zero separations; the current height is derived from it
        /// and the separation count.
        /// </summary>
        private double mCalculatedHeightAt0Separations;
        /// <summary>
        /// Only every mOnesToUse-th sample is stored: 1, 2, 4 or 8 for ranges 10, 20, 40 and 80.
        /// </summary>
        private int mOnesToUse = 1;
        private int mCalculatedThickness = DefaultThickness;

        private TrayInfo mTray;
        private List<int> mHeightArray = new List<int>();
        private List<int> mSeparationsArray = new List<int>();

        public PaperThicknessCalculator(TrayInfo tray)
        {
            for (int i = 0; i < s_WindowSize; ++i)
            {
                mHeightArray.Add(0);
                mSeparationsArray.Add(0);
            }

            mTray = tray;
            AssignedMediaChanged();
        }

        public void AssignedMediaChanged()
        {
            UpdateThickness(State.get.McatClient.GetThicknessFromCatalog(mTray.Id));
        }

        public void HandleNewStackHeight(int percentage, int separations, int stackheight)
        {
            // Negative heights do nothing except in the simulation branch below.
            if (stackheight >= 0)
            {
                int? newThickness = calculate(separations, stackheight);
                // The own tray already took the new thickness inside calculate. Here it is shared
                // with the other trays whose Media compares equal, and only when the catalog knows
                // the media.
                if (newThickness.HasValue && State.get.McatClient.MediaKnownInCatalog(mTray.Id))
                {
                    foreach (TrayInfo tray in State.InnerData.trayInfoData.Values)
                    {
                        if (tray.Id != mTray.Id && tray.Tray.Media == mTray.Tray.Media)
                        {
                            tray.UpdateThickness(newThickness.Value);
                        }
                    }
                }
            }
            else if (mTray.Id == 91)
            {
                // SIMULATE_SR1
                mTray.Amount.PaperThickness = DefaultThickness;
                // Linear in percentage with integer division, e.g. 50 percent gives 300 sheets and
                // a height of 30600.
                mTray.Amount.NumberOfSheets = 600 * percentage / s_HundredPercent;
                mStackHeight = 61200 * percentage / s_HundredPercent;
            }
        }

        private int? calculate(int unNrSeparations, int unStackHeightSample)
        {
            int? result = null;
            Dus.Dus.Trace2(mTray.Id + "[separations=" + unNrSeparations + "][stackheight=" + unStackHeightSample + "]",
                "DUS");

            // A zero separation count or a zero height restarts the estimation at the shortest
            // range. With zero separations the height becomes the zero-separation reference and
            // the first stored sample. A zero height with separations stores nothing and publishes
            // a height of 0.
            if ((0 == unNrSeparations) || (0 == unStackHeightSample))
            {
                resetWindow();

                mSampleRangeIndex = 0;
                setOnesToUse();
                if (unNrSeparations == 0)
                {
                    mCalculatedHeightAt0Separations = unStackHeightSample;
                    useSample(unStackHeightSample, unNrSeparations);
                }

                updateHeight(unStackHeightSample);
            }
            else
            {
                // A sample is dropped when its separation count equals the one in the current
                // slot, which is the last stored sample, so an unchanged count never adds a point.
                if (isSampleValid(unNrSeparations))
                {
                    useSample(unStackHeightSample, unNrSeparations);
                }
                else
                {
                    Dus.Dus.Trace2("Ignoring sample", "DUS");
                }

                if (s_WindowSize == mCurrentIndex + 1)
                {
                    // Accuracy is the range as a percentage of the longest, with integer division:
                    // 12, 25, 50 or 100 for ranges 10, 20, 40 and 80.
                    int pctFull = determineAccuracy();

                    if (isTraySufficientlyAccurate(pctFull))
                    {
                        // Thickness is set before the zero-separation height because
                        // calculatedStackHeightAt0 uses it.
                        mCalculatedThickness = calculateThickness();
                        result = mCalculatedThickness;
                        mCalculatedHeightAt0Separations = calculatedStackHeightAt0();
                        mCalculatedHeight = calculatedCurrentStackHeight(unNrSeparations);
                        State.get.McatClient.SetThicknessInCatalog(mTray.Id, mCalculatedThickness, pctFull);
                        updateHeight(mCalculatedHeight);
                    }
                    else
                    {
                        // Below the required accuracy, the catalog thickness is used with the
                        // window's points to rebase the stack height.
                        mCalculatedThickness = State.get.McatClient.GetThicknessFromCatalog(mTray.Id);
                        mCalculatedHeightAt0Separations = calculatedStackHeightAt0();
                        mCalculatedHeight = calculatedCurrentStackHeight(unNrSeparations);
                        updateHeight(mCalculatedHeight);
                    }

                    // Thinning comes after the fit, so the next range starts from half of the
                    // current points.
                    shiftWindow();
                }
                else
                {
                    mCalculatedHeight = calculatedCurrentStackHeight(unNrSeparations);
                    updateHeight(mCalculatedHeight);
                }
            }

            Dus.Dus.Assert(mSampleCount <= s_aSampleRange[mSampleRangeIndex]);
            Dus.Dus.Assert(mSampleRangeIndex <= s_MaxSampleRangeIndex);
            Dus.Dus.Assert(mOnesToUse >= 1);
            Dus.Dus.Assert(mCurrentIndex >= 0);
            Dus.Dus.Assert(mCurrentIndex < s_WindowSize);
            Dus.Dus.Assert(mCalculatedThickness > 0);
            return result;
        }

        void resetWindow()
        {
            mSampleCount = 0;
            mCurrentIndex = 0;
        }

        void shiftWindow()
        {
            // After the longest range the window is emptied but the range stays at 80 samples, so
            // later fits keep using it.
            if (s_MaxSampleRangeIndex == mSampleRangeIndex)
            {
                resetWindow();
            }
            else
            {
                ++mSampleRangeIndex;
                setOnesToUse();

                // Copies slots 1, 3, 5, 7 and 9 to slots 0 to 4, keeping every second stored
                // sample to match the doubled mOnesToUse.
                for (int rshifti = 1; rshifti <= s_WindowSize; rshifti++)
                {
                    if (0 == rshifti % 2)
                    {
                        int nDestinationIndex = rshifti / 2 - 1;
                        Dus.Dus.Assert(nDestinationIndex >= 0);
                        mHeightArray[nDestinationIndex] = mHeightArray[rshifti - 1];
                        mSeparationsArray[nDestinationIndex] = mSeparationsArray[rshifti - 1];
                    }
                }

                // E.g. after 10 samples at range 10, the range becomes 20 with mOnesToUse 2, so
                // the index is 10 / 2 - 1 = 4, the slot now holding the tenth sample.
                setCurrentIndex();
            }
        }

        void setOnesToUse()
        {
            mOnesToUse = s_aSampleRange[mSampleRangeIndex] / s_WindowSize;
            Dus.Dus.Assert(mOnesToUse >= 1);
        }

        void setCurrentIndex()
        {
            // Maps the sample count to its slot: count 8 with mOnesToUse 4 gives slot 1.
            int unIndex = mSampleCount / mOnesToUse - 1;
            Dus.Dus.Assert(0 <= unIndex);
            mCurrentIndex = unIndex;
        }

        void useSample(int unStackHeightSample, int unNrSeparations)
        {
            ++mSampleCount;
            Dus.Dus.Assert(mOnesToUse >= 1);

            // Samples in between still count towards the range but are not stored.
            if (0 == mSampleCount % mOnesToUse)
            {
                setCurrentIndex();
                mHeightArray[mCurrentIndex] = unStackHeightSample;
                mSeparationsArray[mCurrentIndex] = unNrSeparations;
            }

            Dus.Dus.Assert(mSampleCount <= s_aSampleRange[mSampleRangeIndex]);
            Dus.Dus.Assert(mSampleRangeIndex <= s_MaxSampleRangeIndex);
            Dus.Dus.Assert(mOnesToUse >= 1);
            Dus.Dus.Assert(mCurrentIndex >= 0);
            Dus.Dus.Assert(mCurrentIndex < s_WindowSize);
            Dus.Dus.Assert(mCalculatedThickness > 0);
        }

        int calculateThickness()
        {
            int unThickness = mCalculatedThickness;
            double dSeparationsTotal = 0;
            double dStackHeightTotal = 0;
            double dSeparationsSquaredTotal = 0;
            double dSeparationsMultStackHeightTotal = 0;

            for (int index = 0; index < s_WindowSize; index++)
            {
                double separations = mSeparationsArray[index];
                double stackHeight = mHeightArray[index];
                dSeparationsTotal = dSeparationsTotal + separations;
                dStackHeightTotal = dStackHeightTotal + stackHeight;
                dSeparationsSquaredTotal = dSeparationsSquaredTotal + (separations * separations);
                dSeparationsMultStackHeightTotal = dSeparationsMultStackHeightTotal + (separations * stackHeight);
            }

            // This is the least-squares slope of height against separations, negated so that a
            // stack getting lower as separations rise gives a positive thickness. The denominator
            // is zero when every slot holds the same separation count, and then the previous
            // thickness is kept. E.g. separations 0 to 9 with heights 1000 - 100 × s give
            // denominator 82.5, numerator -8250 and thickness 100.
            double denominator = dSeparationsSquaredTotal - ((dSeparationsTotal * dSeparationsTotal) / s_WindowSize);

            Dus.Dus.Assert(0 != denominator, "Apparently no separations took place in calculation window!");

            if (0 != denominator)
            {
                double thickness = 0.0 -
                                   ((dSeparationsMultStackHeightTotal -
                                     ((dSeparationsTotal * dStackHeightTotal) / s_WindowSize)) / denominator);

                // The result is clamped to 10 to 1000 and rounded half up.
                thickness = Math.Min(1000, thickness);
                thickness = Math.Max(10, thickness);
                unThickness = (int) Math.Floor(thickness + 0.5);
            }

            Dus.Dus.Assert(unThickness > 0);
            return unThickness;
        }

        double calculatedStackHeightAt0()
        {
            double dSeparationsTotal = 0;
            double dStackHeightTotal = 0;

            for (int index = 0; index < s_WindowSize; index++)
            {
                dSeparationsTotal = dSeparationsTotal + mSeparationsArray[index];
                dStackHeightTotal = dStackHeightTotal + mHeightArray[index];
            }

            // Intercept of a line with slope -thickness through the mean point; for the example
            // above, 550 + 100 × 4.5 = 1000.
            return (dStackHeightTotal + (mCalculatedThickness * dSeparationsTotal)) / s_WindowSize;
        }

        int calculatedCurrentStackHeight(int nrSeparations)
        {
            // Clamped to 0 to 1,000,000 and rounded; e.g. 1000 - 100 × 12 gives -200, published as
            // 0.
            double result = mCalculatedHeightAt0Separations - (mCalculatedThickness * nrSeparations);
            result = Math.Min(1000000, result);
            result = Math.Max(0, result);
            return (int) (result + 0.5);
        }

        int determineAccuracy()
        {
            return (s_HundredPercent * s_aSampleRange[mSampleRangeIndex]) / s_aSampleRange[s_MaxSampleRangeIndex];
        }

        bool isTraySufficientlyAccurate(int trayAccuracy)
        {
            int requiredAccuracy = State.get.McatClient.GetAccuracyFromCatalog(mTray.Id);
            return (trayAccuracy >= requiredAccuracy);
        }

        bool isSampleValid(int unNrSeparations)
        {
            if (mSampleCount == 0)
            {
                return true;
            }

            if (mSampleCount > 0)
            {
                if (unNrSeparations != mSeparationsArray[mCurrentIndex])
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        internal void UpdateThickness(int newThickness)
        {
            // Only a changed thickness republishes the sheet count; updateHeight follows the same
            // rule for the height.
            if (mCalculatedThickness != newThickness)
            {
                mCalculatedThickness = newThickness;
                Dus.Dus.Assert(mCalculatedThickness > 0);
                publishNrOfSheets();
            }
        }

        void updateHeight(int unStackHeight)
        {
            if (mStackHeight != unStackHeight)
            {
                mStackHeight = unStackHeight;
                publishNrOfSheets();
            }
        }

        void publishNrOfSheets()
        {
            Dus.Dus.Assert(mCalculatedThickness > 0);
            // Rounds height divided by thickness to the nearest sheet and caps it at MaxCapacity,
            // e.g. 61200 / 102 gives 600.
            int nrOfSheets = (int) Math.Floor(mStackHeight / (double) mCalculatedThickness + 0.5);
            mTray.Amount.PaperThickness = mCalculatedThickness;
            mTray.Amount.NumberOfSheets = Math.Min(mTray.MaxCapacity, nrOfSheets);
        }
    }
}
